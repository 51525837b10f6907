/*
 * Positions its UI rectangle from tween updates and, on click, selects the camera type matching
 * the index before collapsing the camera menu.
 */
using UnityEngine;

public class ButtonCamera : MonoBehaviour {

    public VehicleCameraController vehicleCameraController;
    public ButtonShowCameras buttonShowCameras;

    private RectTransform rectTransform;

    void Start() {
        rectTransform = GetComponent<RectTransform>();
	}

    /// <summary>
    /// Receives interpolated positions sent by name from the menu's iTween value tweens.
    /// </summary>
    void OnUpdate(Vector2 position) {
        rectTransform.anchoredPosition = position;
    }

    public void OnButtonCameraClicked(int index)
    {
        vehicleCameraController.SetupCamera((VehicleCameraType)index, null);
        buttonShowCameras.HideCameras();
    }
}
