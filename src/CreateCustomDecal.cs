/*
 * Applies a saved truck customization at start: it takes the save panel's entry for the selected
 * vehicle type, copies its first two colours onto the truck materials and rebuilds the door, hood
 * and bumper decals from stored texture names. Every decal is switched off first, so only parts
 * with a non-empty saved name show one.
 */
using UnityEngine;

public class CreateCustomDecal : MonoBehaviour {

	public VehicleType vehicleType;
	public Decal decalLeft;
	public Decal decalRight;
	public Decal decalHood;
	public Decal decalBumper;
	public Material[] listOfMaterials;

    void Start()
    {
        int index = (int)StoreController.selectedVehicleType;
        // The index is the vehicle type cast to int; a null list or one too short for it leaves
        // the truck as authored.
        if (PanelSaveCustomPaint.listOfTruckCustomization != null && PanelSaveCustomPaint.listOfTruckCustomization.Length > index)
        {
            TruckCustomization t = PanelSaveCustomPaint.listOfTruckCustomization[index];

            // Two materials are required for the two saved colours, and listOfColors must also
            // hold at least two entries.
            if (t != null && listOfMaterials != null && listOfMaterials.Length > 1)
            {
                listOfMaterials[0].color = t.listOfColors[0];
                listOfMaterials[1].color = t.listOfColors[1];
                decalLeft.gameObject.SetActive(false);
                decalRight.gameObject.SetActive(false);
                decalHood.gameObject.SetActive(false);
                decalBumper.gameObject.SetActive(false);
                if (null != t.decalTextuteDoor && t.decalTextuteDoor.Length > 0)
                {
                    // One door texture name drives both the left and the right decal.
                    decalLeft.material.mainTexture = Constants.LoadDecalTexture(t.decalTextuteDoor);
                    decalRight.material.mainTexture = Constants.LoadDecalTexture(t.decalTextuteDoor);
                    decalLeft.gameObject.SetActive(true);
                    decalRight.gameObject.SetActive(true);
                    Decal.BuildDecal(decalLeft);
                    Decal.BuildDecal(decalRight);
                }
                if (null != t.decalTextuteHood && t.decalTextuteHood.Length > 0)
                {
                    decalHood.material.mainTexture = Constants.LoadDecalTexture(t.decalTextuteHood);
                    decalHood.gameObject.SetActive(true);
                    Decal.BuildDecal(decalHood);
                }
                if (null != t.decalTextuteBumper && t.decalTextuteBumper.Length > 0)
                {
                    decalBumper.material.mainTexture = Constants.LoadDecalTexture(t.decalTextuteBumper);
                    decalBumper.gameObject.SetActive(true);
                    Decal.BuildDecal(decalBumper);
                }
            }

        }
    }
}
