// Stand-in for the Unity engine: rendering, audio, animation and physics components. Plain: they hold the
// values the scripts set; nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredShading = 3 }
    public enum LightShadows { None, Hard, Soft }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// ReadPixels has an empty body here, so the texture keeps whatever it held. Unity copies
        /// pixels from the active render target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        /// <summary>Plain: the bytes carry the size only, so LoadImage gives the same size back.</summary>
        public byte[] EncodeToJPG()
        {
            byte[] bytes = new byte[10];
            bytes[0] = 0xFF; bytes[1] = 0xD8;
            BitConverter.GetBytes(width).CopyTo(bytes, 2);
            BitConverter.GetBytes(height).CopyTo(bytes, 6);
            return bytes;
        }
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 10 || data[0] != 0xFF || data[1] != 0xD8) return false;
            width = BitConverter.ToInt32(data, 2);
            height = BitConverter.ToInt32(data, 6);
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public bool isCubemap;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Cubemap : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        /// <summary>
        /// Only color, mainTexture and name are copied, and textures stored through SetTexture are
        /// left behind. In Unity the new material takes all of the source's properties.
        /// </summary>
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public bool isVisible = true;
        public Material sharedMaterial;
        /// <summary>
        /// The getter returns the shared material itself here, unlike Unity, where reading material
        /// creates and assigns a copy for this renderer.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3>();
        public float startWidth;
        public float endWidth;
        public int positionCount
        {
            get { return positions.Count; }
            set { while (positions.Count < value) positions.Add(Vector3.zero); if (positions.Count > value) positions.RemoveRange(value, positions.Count - value); }
        }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float farClipPlane = 1000;
        public int cullingMask = -1;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public RenderTexture targetTexture;
        /// <summary>Plain: counts renders and keeps the last cube face mask asked for.</summary>
        public int renderCount;
        public int lastCubemapFaceMask;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                    if (camera.enabled && camera.tag == "MainCamera") return camera;
                return null;
            }
        }
        public void Render() { renderCount++; }
        public bool RenderToCubemap(RenderTexture cubemap, int faceMask)
        {
            renderCount++;
            lastCubemapFaceMask = faceMask;
            return true;
        }
    }

    public class Light : Behaviour { public LightShadows shadows; }
    public class LensFlare : Behaviour { public float brightness = 1; }

    public class Terrain : Behaviour
    {
        public float basemapDistance;
        public float heightmapPixelError;
        public bool drawTreesAndFoliage = true;
        public float treeDistance;
        public float treeBillboardDistance;
        public float treeCrossFadeLength;
    }

    public class TextMesh : Component { public string text = ""; }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public int playCount;
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
    }
    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1;
    }

    public class AnimationState { public float normalizedTime; }
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            // An unknown name creates and keeps a new state here, unlike Unity, which returns null
            // when the Animation has no clip of that name.
            get { AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(); return s; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }
    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 centerOfMass;
        public Vector3 velocity;
    }

    public class WheelCollider : Collider
    {
        public float brakeTorque;
        public float motorTorque;
        public float rpm;
        /// <summary>Plain: no suspension is simulated, so the pose is the collider's own transform.</summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }
    }

    public struct SoftJointLimit { public float limit; public float bounciness; public float contactDistance; }
    public struct SoftJointLimitSpring { public float spring; public float damper; }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor;
        public Vector3 connectedAnchor;
        public Vector3 axis;
        public bool autoConfigureConnectedAnchor;
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
        public bool enableCollision;
        public bool enablePreprocessing = true;
    }

    public class CharacterJoint : Joint
    {
        public Vector3 swingAxis;
        public SoftJointLimitSpring twistLimitSpring;
        public SoftJointLimit lowTwistLimit;
        public SoftJointLimit highTwistLimit;
        public SoftJointLimitSpring swingLimitSpring;
        public SoftJointLimit swing1Limit;
        public SoftJointLimit swing2Limit;
        public bool enableProjection;
        public float projectionDistance;
        public float projectionAngle;
    }
}
