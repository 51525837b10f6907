/*
 * Runs in edit mode as well as play mode. Each enable turns on all direct children, and Start adds
 * an EventSystem with a standalone input module when the scene lacks one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class MobileVehicleControl : MonoBehaviour
{
    void OnEnable()
    {
        CheckEnableControlRig();
    }

    void Start()
    {
        EventSystem existingEventSystem = FindObjectOfType<EventSystem>();
        if (existingEventSystem == null)
        {
            GameObject eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<StandaloneInputModule>();
        }
    }
    void CheckEnableControlRig()
    {
        // Always passes true, so this script never hides the children.
        EnableControlRig(true);
    }

    void EnableControlRig(bool enabled)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(enabled);
        }
    }
}
