/*
 * One store truck's texts, price and scene model, as set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class TruckInfo {
    public string name;
    public string description;
    public string descriptionPtBr;
    public int price;
    public GameObject truck;
}
