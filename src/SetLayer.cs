/*
 * Moves the object to the layer named in layerName each time it is enabled.
 */
using UnityEngine;

public class SetLayer : MonoBehaviour
{

    public string layerName;
    private void OnEnable()
    {
        gameObject.layer = LayerMask.NameToLayer(layerName);
    }
}
