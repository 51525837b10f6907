// Stand-in for the Unity engine: UI components and the event system. Plain: they hold their values; the host
// calls the handlers that the Inspector wiring names, as the event system would.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic { public string text = ""; }
    public class Image : MaskableGraphic { public Sprite sprite; }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Image image;
    }
    public class Button : Selectable { }
    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1;
        /// <summary>
        /// value is a plain field here with no clamping and no change event. Unity's Slider clamps
        /// the value it is given to the range from minValue to maxValue.
        /// </summary>
        public float value;
    }
    public class Toggle : Selectable { public bool isOn; }
    public class Dropdown : Selectable { public int value; }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        public int currentVertCount { get { return vertices.Count; } }
        public void AddVert(UIVertex vertex) { vertices.Add(vertex); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = vertices[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { vertices[i] = vertex; }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(vertices); }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
        public abstract void ModifyMesh(VertexHelper vh);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData { public PointerEventData(EventSystem eventSystem) : base(eventSystem) { } }
    public class EventSystem : MonoBehaviour { }
    public class StandaloneInputModule : MonoBehaviour { }
}
