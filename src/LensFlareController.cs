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
        Vector3 _vector3 = transform.position - Camera.main.transform.position;

        float result = Vector3.Dot(_vector3, Camera.main.transform.forward);

        lensFlare.brightness = defaultBrightness * distanceReference / result;
	}
}
