/*
 * Groups a truck object with its paint materials, decals and customizations.
 */
using UnityEngine;

[System.Serializable]
public class TruckPaint {
    public GameObject truck;
    public Material[] listOfMaterials;
    public Decal[] listOfDecals;
    public TruckCustomizationList truckCustomizationList;
}
