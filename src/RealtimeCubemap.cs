/*
 * Renders the surroundings into a cube render texture that feeds the _Cube slot of the reflection
 * materials. UpdateCubemap creates a hidden, disabled camera and the texture on first use. Start
 * fills every face once; after that, LateUpdate refreshes either all faces or one face per render.
 * Disable swaps in defaultCubemap and stops the updates. OnDisable destroys the camera and
 * texture, and UpdateCubemap recreates and reassigns them if rendering resumes.
 */
using UnityEngine;

public class RealtimeCubemap : MonoBehaviour {
	public Cubemap defaultCubemap;

	public int cubemapSize = 64;
	public bool oneFacePerFrame = false;
	public float maxDistance = 50.0f;
	public Transform cubemapSpot;
	public LayerMask layerMask;
	public Material[] materialRelfection;
	[HideInInspector] public bool renderCubemap = true;

	string cubemapProperty ="_Cube";
	Camera localCamera;
	RenderTexture rtex;
	GameObject go;

	void Start() {
		if (materialRelfection.Length>0) {
			UpdateCubemap(63); // only needs to render all faces on start
		}
	}

	public void Disable(){
		renderCubemap = false;
		foreach (Material mat in materialRelfection) {
			mat.SetTexture(cubemapProperty,defaultCubemap);
		}
	}

	// Only continue updating the cubemap if the desired update rate has been reached
	float interval=0;
	int nextFace=0;
	void LateUpdate() {
		if (renderCubemap && materialRelfection.Length>0) {
			// Time accumulates until at least 1/80 s has passed. At 60 fps the first frame only
			// adds 0.0167 s and the next frame renders, so rendering happens every other frame.
			if (interval<1.0f/80.0f) {
				interval+=Time.deltaTime;
				return;
			}
			interval = 0;
			if (oneFacePerFrame) {
				// Cycles faces 0 to 5 in turn, one per render; a full refresh takes six renders.
				int faceToRender = nextFace;
				nextFace = (nextFace + 1) % 6;
				int faceMask = 1 << faceToRender;
				UpdateCubemap(faceMask);
			} else {
				UpdateCubemap(63); // all six faces
			}
		}
	}

	void UpdateCubemap(int faceMask) {
		if (!localCamera) {
			go = new GameObject( "CubemapCamera",typeof(Camera) );
			go.transform.position = transform.position;
			go.transform.rotation = Quaternion.identity;
			localCamera = go.GetComponent<Camera>();
			localCamera.farClipPlane = maxDistance;
			// Disabled so it only renders through the explicit RenderToCubemap call below.
			localCamera.enabled = false;
			localCamera.renderingPath = RenderingPath.Forward;
			localCamera.cullingMask = layerMask;
		}
		if (!rtex) {
			rtex = new RenderTexture(cubemapSize,cubemapSize,16);
			rtex.isCubemap = true;
			rtex.hideFlags = HideFlags.HideAndDontSave;
			foreach (Material mat in materialRelfection) {
				mat.SetTexture(cubemapProperty,rtex);
			}
		}
		if (!cubemapSpot) {
			localCamera.transform.position = transform.position;
			localCamera.transform.eulerAngles = transform.eulerAngles + new Vector3(0,180,0);
		} else {
			localCamera.transform.position = cubemapSpot.position;
			localCamera.transform.eulerAngles = cubemapSpot.eulerAngles;
		}
		localCamera.RenderToCubemap(rtex,faceMask);
	}

	void OnDisable()  {
		if (localCamera) {
			DestroyImmediate(go);
		}
		if (rtex) {
			DestroyImmediate(rtex);
		}
	}
}
