/*
 * Edits a material's colour channel by channel from three sliders, picking the channel from the
 * sending slider's name; Setup pushes a colour back onto the sliders.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorComposerController : MonoBehaviour {

    public Slider sliderRed;
    public Slider sliderGreen;
    public Slider sliderBlue;
    public Material targetMaterial;

    public void OnValueChanged(Slider sender)
    {
        Color color = targetMaterial.color;

        // A slider whose name contains none of Red, Green or Blue changes nothing, and alpha is
        // never touched.
        if (sender.name.Contains("Red"))
            color.r = sender.value;
        else if (sender.name.Contains("Green"))
            color.g = sender.value;
        else if (sender.name.Contains("Blue"))
            color.b = sender.value;

        targetMaterial.color = color;
    }

    public void Setup(Color color)
    {
        sliderRed.value = color.r;
        sliderGreen.value = color.g;
        sliderBlue.value = color.b;
    }
}
