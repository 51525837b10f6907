/*
 * Draws a GUI button in the top-left corner that toggles the light between hard shadows and none;
 * a soft-shadow setting counts as on and switches to none.
 */
using UnityEngine;

public class ShadowController : MonoBehaviour
{

    public Light directionalLight;
    private void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 120, 60), "Click"))
        {
            if (directionalLight.shadows == LightShadows.None)
            {
                directionalLight.shadows = LightShadows.Hard;
            }
            else
            {
                directionalLight.shadows = LightShadows.None;
            }
        }
    }
}
