/*
 * A serializable record of one paint setup: colors, three decal strings, and a preview image
 * string that is hidden from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class TruckCustomization {
    [HideInInspector]
    public string previewImageB64;
    public Color[] listOfColors;
    public string decalTextuteDoor;
    public string decalTextuteHood;
    public string decalTextuteBumper;
}
