/*
 * Stretches this object along local z on each physics step so that it spans to the reference
 * shaft. The scale is 1 at initialDistance, and each additional suspensionSize of distance adds 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuspensionController : MonoBehaviour {
    public float initialDistance;
    public float suspensionSize = 0.25f;
    public Transform referenceShaft;
    private AudioClip audioClip;

    void FixedUpdate() {
        float distanceToReferenceShaft = Vector3.Distance(transform.position, referenceShaft.transform.position);

        transform.localScale = new Vector3(1, 1, (distanceToReferenceShaft + suspensionSize - initialDistance) / suspensionSize);
    }
}
