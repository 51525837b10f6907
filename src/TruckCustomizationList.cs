/*
 * Wraps an array of customization records in a single serializable object.
 */
using UnityEngine;

[System.Serializable]
public class TruckCustomizationList {
    public TruckCustomization[] listOfTruckCustomization;
}
