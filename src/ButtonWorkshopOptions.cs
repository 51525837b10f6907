/*
 * Drives one workshop decal button: a click resets the sibling highlights, then applies this
 * button's textures to the decal slots of the paint for the last selected vehicle, or hides those
 * slots when the button has no textures. Slots 0 and 1 serve the door, 2 the hood and 3 the
 * bumper. Each handler ends by passing its index and position to the save panel's purchase check.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonWorkshopOptions : MonoBehaviour
{
    public WorkshopController workshopController;
    public Material[] listOfMaterials;
    public Texture[] listTexture;
    
    private RectTransform rectTransform;
    private ButtonsParent buttonsParent;
    private Image background;

    void Start() {
        rectTransform = GetComponent<RectTransform>();
        // The direct parent must carry a ButtonsParent, because every click handler calls
        // ClearSelection on it.
        buttonsParent = transform.parent.GetComponent<ButtonsParent>();
        background = this.gameObject.GetComponent<Image>();
        // FindChild looks only at direct children, so the lock icon must sit right under this
        // button; without it the check is skipped.
        Transform toHide = this.transform.FindChild("IconLocked");
        if (toHide != null)
        {
            if (InAppManager.OwnProduct(UnityInAppController.ProductList.unlockworkshopdecals.ToString()))
            {
                toHide.GetComponent<Image>().enabled = false;
            }
        }
	}

    public void OnButtonWorkshopDecalDoorClicked(int index)
    {
        // Clearing before the green tint below leaves this button the only highlighted one the
        // parent lists; a button with no textures leaves none highlighted.
        buttonsParent.ClearSelection();
        // lastSelectedVehicle is cast to int to index listOfTruckPaint, so that list must follow
        // the vehicle enum order.
        TruckPaint currentTruckPaint = workshopController.listOfTruckPaint[(int)UserProfile.GetInstance().lastSelectedVehicle];
        
        if (listTexture == null || listTexture.Length == 0)
        {
            currentTruckPaint.listOfDecals[0].gameObject.SetActive(false);
            currentTruckPaint.listOfDecals[1].gameObject.SetActive(false);
        }
        else
        {
            background.color = Color.green;
            // The door uses listTexture[0] and listTexture[1], so a door button needs at least two
            // textures.
            currentTruckPaint.listOfDecals[0].material.mainTexture = listTexture[0];
            currentTruckPaint.listOfDecals[1].material.mainTexture = listTexture[1];
            currentTruckPaint.listOfDecals[0].gameObject.SetActive(true);
            currentTruckPaint.listOfDecals[1].gameObject.SetActive(true);
            Decal.BuildDecal(currentTruckPaint.listOfDecals[0]);
            Decal.BuildDecal(currentTruckPaint.listOfDecals[1]);
        }
        PanelSaveCustomPaint.UpdateShowPurchasePopUp(index, DecalPosition.door);
    }

    public void OnButtonWorkshopDecalHoodClicked(int index)
    {
        buttonsParent.ClearSelection();
        TruckPaint currentTruckPaint = workshopController.listOfTruckPaint[(int)UserProfile.GetInstance().lastSelectedVehicle];
        if (listTexture == null || listTexture.Length == 0)
        {
            currentTruckPaint.listOfDecals[2].gameObject.SetActive(false);
        }
        else
        {
            background.color = Color.green;
            currentTruckPaint.listOfDecals[2].material.mainTexture = listTexture[0];
            currentTruckPaint.listOfDecals[2].gameObject.SetActive(true);
            Decal.BuildDecal(currentTruckPaint.listOfDecals[2]);
        }
        PanelSaveCustomPaint.UpdateShowPurchasePopUp(index, DecalPosition.hood);
    }

    public void OnButtonWorkshopDecalBumperClicked(int index)
    {
        buttonsParent.ClearSelection();
        TruckPaint currentTruckPaint = workshopController.listOfTruckPaint[(int)UserProfile.GetInstance().lastSelectedVehicle];
        if (listTexture == null || listTexture.Length == 0)
        {
            currentTruckPaint.listOfDecals[3].gameObject.SetActive(false);
        }
        else
        {
            background.color = Color.green;
            currentTruckPaint.listOfDecals[3].material.mainTexture = listTexture[0];
            currentTruckPaint.listOfDecals[3].gameObject.SetActive(true);
            Decal.BuildDecal(currentTruckPaint.listOfDecals[3]);
        }
        PanelSaveCustomPaint.UpdateShowPurchasePopUp(index, DecalPosition.bumper);
    }

    void OnUpdate(Vector2 position)
    {
        rectTransform.anchoredPosition = position;
    }
}
