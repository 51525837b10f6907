/*
 * Scrubs the suspension animation to follow the pivot's movement back along local z from its start
 * position. The movement is taken as a 0–1 fraction of suspensionTravel; for example, 0.1 of
 * compression with a travel of 0.25 sets the time to 0.4.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuspensionAnimationController : MonoBehaviour {
    public Animation animationSuspension;
    public AnimationState animationState;

    public Transform pivot;
    public Vector3 pivotStartPosition;
    public Vector3 pivotEndPosition;
    public float animationTime;
    public float suspensionTravel;

    void FixedUpdate() {
        float compression = this.pivotStartPosition.z - this.pivot.localPosition.z;
        this.animationTime = Mathf.Clamp(compression / suspensionTravel, 0, 1);

        this.animationSuspension["ArmatureAction"].normalizedTime = animationTime;
    }
}
