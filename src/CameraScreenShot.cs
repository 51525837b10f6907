/*
 * TakeShot only enables the camera; the next LateUpdate renders it, encodes a resWidth by
 * resHeight JPG, hands the bytes to onTakePhoto and disables the camera, so each call yields one
 * photo.
 */
using UnityEngine;

public class CameraScreenShot : MonoBehaviour {
	public delegate void OnTakePhoto(byte[] photo);

	public Camera currentCamera;
	public OnTakePhoto onTakePhoto;

	public int resWidth = 2550; 
	public int resHeight = 3300;

	public void TakeShot(){
		currentCamera.enabled = true;	
	}

	void LateUpdate() {
		if(currentCamera.enabled == true){
			Texture2D screenShot = new Texture2D(resWidth,resHeight, TextureFormat.RGB24, false);
			currentCamera.Render();
			RenderTexture.active = currentCamera.targetTexture;
			// Pixels are read from the lower-left corner of the camera's target texture, so that
			// texture must be at least this size.
			screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0,false);
			byte[] bytes = screenShot.EncodeToJPG();
			Destroy(screenShot);

			if(onTakePhoto!=null){
				onTakePhoto(bytes);
			}
			RenderTexture.active = null;
			currentCamera.enabled = false;
		}
	}
}
