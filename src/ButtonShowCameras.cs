/*
 * Toggles a row of camera-choice buttons, sliding them out to evenly spaced positions or back to
 * one corner point with iTween. Each tween feeds its positions to an OnUpdate method on the
 * animated button. When opening, the button whose index equals the controller's current camera
 * type is tinted green and the rest white.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonShowCameras : MonoBehaviour {
    
    public VehicleCameraController vehicleCameraController;
    public float animationTime;
    public float offset;
    public float setp;

    public RectTransform[] listOfRectTransform;

    private bool visible = false;

    public void OnButtonShowCamerasClicked()
    {
        if (!visible)
            ShowCameras();
        else
            HideCameras();
    }

    public void ShowCameras()
    {
        for (int i = 0; i < listOfRectTransform.Length; i++)
        {
            RectTransform rect = listOfRectTransform[i];

            // List order must match VehicleCameraType values: if cameraType casts to 2, the third
            // button turns green.
            if ((int)vehicleCameraController.cameraType == i)
            {
                rect.gameObject.GetComponent<Image>().color = Color.green;
            }
            else
            {
                rect.gameObject.GetComponent<Image>().color = Color.white;
            }

            // With offset 80 and setp 60, button 0 lands at x 80 and button 2 at x 200, and y is
            // kept.
            Vector2 to = new Vector2(offset + setp * i, rect.anchoredPosition.y);

            iTween.Stop(rect.gameObject);

            iTween.ValueTo(rect.gameObject,
                           iTween.Hash("from", rect.anchoredPosition,
                                       "to", to,
                                       "time", animationTime,
                                       "onupdatetarget", rect.gameObject,
                                       "onupdate", "OnUpdate"));
            
        } 

        visible = true;
    }

    public void HideCameras()
    {
        for (int i = 0; i < listOfRectTransform.Length; i++)
        {
            RectTransform rect = listOfRectTransform[i];
            // Unlike the options row, this has no visible check, so it runs even when the row is
            // already hidden.
            Vector2 to = new Vector2(50, -50);
            iTween.Stop(rect.gameObject);

            iTween.ValueTo(rect.gameObject,
                           iTween.Hash("from", rect.anchoredPosition,
                                       "to", to,
                                       "time", animationTime,
                                       "onupdatetarget", rect.gameObject,
                                       "onupdate", "OnUpdate"));
        }

        visible = false;
    }
}
