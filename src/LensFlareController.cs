/*
 * Scales the lens flare's brightness inversely with the object's depth along the main camera's
 * forward axis, starting from the brightness it had at Start. At depth 4.5 the flare keeps that
 * brightness, and at depth 9 it is halved.
 */
using UnityEngine;

public class LensFlareController : MonoBehaviour
{
	private LensFlare lensFlare;
	private float defaultBrightness = 1;

    private float distanceReference = 4.5f;

	// Use this for initialization
	void Start ()
	{
		lensFlare = gameObject.GetComponent<LensFlare>();
		defaultBrightness = lensFlare.brightness;
	}
	
	void FixedUpdate ()
	{
        Vector3 fromCamera = transform.position - Camera.main.transform.position;

        // Projecting onto the camera's forward axis gives view depth, not straight-line distance.
        float depth = Vector3.Dot(fromCamera, Camera.main.transform.forward);

        lensFlare.brightness = defaultBrightness * distanceReference / depth;
	}
}
