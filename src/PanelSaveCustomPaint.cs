/*
 * Saves the truck's current paint and decals into numbered slots or loads one back; slot 0 is free
 * and the others need an unlock purchase. On enable it subscribes to the camera's photo event and
 * the store's purchase event and fills the slot buttons with stored previews, and OnDisable
 * removes both handlers. In save mode a slot click asks the camera for a shot, and saving happens
 * only when the photo arrives in OnTakePhoto; in load mode the slot is applied straight away.
 * Saves go to PlayerPrefs as JSON and into a static per-vehicle array.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using UnityStandardAssets.CrossPlatformInput;


public class PanelSaveCustomPaint : MonoBehaviour
{

    /// <summary>
    /// Raised after a slot's colors and decals are applied to the truck, just before the panel
    /// closes.
    /// </summary>
    public delegate void OnLoadCustomization();
    public OnLoadCustomization onLoadCustomization;

    /// <summary>
    /// Raised after a save is written to PlayerPrefs, before the delayed close.
    /// </summary>
    public delegate void OnSaveCustomization();
    public OnSaveCustomization onSaveCustomization;


    public Image[] listOfButtonPreview;
    public GameObject[] listOfLockedImages;
    /// <summary>
    /// Last saved or loaded customization per vehicle, indexed by the vehicle enum cast to int;
    /// being static, it outlives this panel and is shared by every instance.
    /// </summary>
    public static TruckCustomization[] listOfTruckCustomization = new TruckCustomization[6];
    public TruckPaint truckPaint;
    public CameraScreenShot cameraScreenShot;

    public int selectedTruck;
    public Text textHelpSave;
    public Text textHelpLoad;
    public bool isSaveMode;


    /// <summary>
    /// Slot chosen by the last click; it is set before TakeShot so the later photo callback saves
    /// into that slot.
    /// </summary>
    int indexOfSelectedSlot;
    bool slotsUnlocked = false;
    /// <summary>
    /// True when any decal position holds an index above 0; it is static with the three indexes
    /// below so UpdateShowPurchasePopUp works without a panel instance.
    /// </summary>
    static bool showPurchasePopUp;

    static int lastDoorDecalIndex;
    static int lastHoodDecalIndex;
    static int lastBumperDecalIndex;


    /// <summary>
    /// Decodes a stored base64 image; LoadImage resizes the 1x1 placeholder to the image's real
    /// size, so the sprite rect uses the loaded width and height.
    /// </summary>
    Sprite GetPreviewImage(string imageB64)
    {
        byte[] bytes = Convert.FromBase64String(imageB64);
        Texture2D tex = new Texture2D(1, 1);
        tex.LoadImage(bytes);
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
    }

    public static void UpdateShowPurchasePopUp(int indexOfDecal , DecalPosition decalPosition)
    {
        if (decalPosition == DecalPosition.door) lastDoorDecalIndex = indexOfDecal;
        else if (decalPosition == DecalPosition.hood) lastHoodDecalIndex = indexOfDecal;
        else if (decalPosition == DecalPosition.bumper) lastBumperDecalIndex = indexOfDecal;

        // Example: door 2, hood 0, bumper 0 gives true; setting the door back to 0 gives false
        // only while the other two are also 0.
        showPurchasePopUp = lastDoorDecalIndex > 0 || lastHoodDecalIndex > 0 || lastBumperDecalIndex > 0;
    }

    void OnEnable()
    {
        // Asks every object under the parent, this panel included, to run HideOptions.
        transform.parent.BroadcastMessage("HideOptions");
        cameraScreenShot.onTakePhoto += OnTakePhoto;
        InAppManager.Instance.onPurchaseFinished += OnPurchaseFinished;
        // Ownership is checked on each enable, so a purchase made elsewhere shows the next time
        // the panel opens.
        slotsUnlocked = InAppManager.OwnProduct(UnityInAppController.ProductList.unlockworkshopslots.ToString());
        if (slotsUnlocked)
        {
            foreach (GameObject lockedImage in listOfLockedImages)
            {
                lockedImage.SetActive(false);
            }
        }
        // Preview buttons are indexed in step with the customization list; a slot with an empty
        // base64 string keeps its current sprite.
        for(int i = 0;i < truckPaint.truckCustomizationList.listOfTruckCustomization.Length; i++)
        {
            TruckCustomization customization = truckPaint.truckCustomizationList.listOfTruckCustomization[i];
            if (customization.previewImageB64.Length > 0)
            {
                listOfButtonPreview[i].sprite = GetPreviewImage(customization.previewImageB64);
            }

        }
        textHelpSave.gameObject.SetActive(isSaveMode);
        textHelpLoad.gameObject.SetActive(!isSaveMode);

    }

    void OnDisable()
    {
        // Pairs with the subscriptions in OnEnable, so a hidden panel gets no photos or purchase
        // results and reopening adds no duplicate handlers.
        cameraScreenShot.onTakePhoto -= OnTakePhoto;
        InAppManager.Instance.onPurchaseFinished -= OnPurchaseFinished;
    }

    public void OnTakePhoto(byte[] photo)
    {
        SaveCustomization(indexOfSelectedSlot, photo);
    }

    void SaveCustomization(int indexOfSlot, byte[] photo)
    {
        // When a paid decal is in use and the decal product is not owned, the player is offered
        // the purchase and the photo is dropped without saving.
        if (showPurchasePopUp)
        {
            if (!InAppManager.OwnProduct(UnityInAppController.ProductList.unlockworkshopdecals.ToString()))
            {
                MessageDialogCreator.ShowMessageDialog(string.Empty,
                 LocalizationManager.GetText("ASK_UNLOCK_DECALS"),
                 LocalizationManager.GetText("YES"),
                 LocalizationManager.GetText("NO"), (data) =>
                     {
                        InAppManager.StartPurchase(UnityInAppController.ProductList.unlockworkshopdecals.ToString());
                     }, null, null);

                return;
            }
        }

        Texture2D tex = new Texture2D(1, 1);
        tex.LoadImage(photo);
        Sprite preview = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        listOfButtonPreview[indexOfSlot].sprite = preview;
        TruckCustomization truckCustomization = truckPaint.truckCustomizationList.listOfTruckCustomization[indexOfSlot];
        // Stored as base64 so the image bytes fit in the JSON as a string.
        truckCustomization.previewImageB64 = Convert.ToBase64String(photo);
        truckCustomization.listOfColors[0] = truckPaint.listOfMaterials[0].color;
        truckCustomization.listOfColors[1] = truckPaint.listOfMaterials[1].color;

        // Only decals 0, 2 and 3 are read, as door, hood and bumper; an inactive decal is saved as
        // an empty name.
        if (truckPaint.listOfDecals[0].gameObject.activeSelf)
        {
            truckCustomization.decalTextuteDoor = truckPaint.listOfDecals[0].material.mainTexture.name;
        }
        else
        {
            truckCustomization.decalTextuteDoor = string.Empty;
        }


        if (truckPaint.listOfDecals[2].gameObject.activeSelf)
        {
            truckCustomization.decalTextuteHood = truckPaint.listOfDecals[2].material.mainTexture.name;
        }
        else
        {
            truckCustomization.decalTextuteHood = string.Empty;
        }

        if (truckPaint.listOfDecals[3].gameObject.activeSelf)
        {
            truckCustomization.decalTextuteBumper = truckPaint.listOfDecals[3].material.mainTexture.name;
        }
        else
        {
            truckCustomization.decalTextuteBumper = string.Empty;
        }

        // The whole slot list is written, under a key that includes selectedTruck, so each truck
        // keeps its own set of slots.
        string json = JsonUtility.ToJson(truckPaint.truckCustomizationList);
        PlayerPrefs.SetString("KEY_CUSTOMIZATION_TRUCK_" + selectedTruck, json);

        listOfTruckCustomization[(int)UserProfile.GetInstance().lastSelectedVehicle] = truckCustomization;
        this.onSaveCustomization();

        // The panel stays open half a second with the new preview shown before Close runs.
        Invoke("Close", 0.5f);
    }

    void LoadCustomization()
    {
        TruckCustomization truckCustomization = truckPaint.truckCustomizationList.listOfTruckCustomization[indexOfSelectedSlot];
        listOfTruckCustomization[(int)UserProfile.GetInstance().lastSelectedVehicle] = truckCustomization;

        truckPaint.listOfMaterials[0].color = truckCustomization.listOfColors[0];
        truckPaint.listOfMaterials[1].color = truckCustomization.listOfColors[1];

        // Decals 0 and 1 both take the door texture name; a name that yields no texture hides that
        // decal instead of rebuilding it.
        truckPaint.listOfDecals[0].material.mainTexture = Constants.LoadDecalTexture(truckCustomization.decalTextuteDoor);
        if (truckPaint.listOfDecals[0].material.mainTexture != null)
        {
            truckPaint.listOfDecals[0].gameObject.SetActive(true);
            Decal.BuildDecal(truckPaint.listOfDecals[0]);
        }
        else
        {
            truckPaint.listOfDecals[0].gameObject.SetActive(false);
        }

        truckPaint.listOfDecals[1].material.mainTexture = Constants.LoadDecalTexture(truckCustomization.decalTextuteDoor);
        if (truckPaint.listOfDecals[1].material.mainTexture != null)
        {
            truckPaint.listOfDecals[1].gameObject.SetActive(true);
            Decal.BuildDecal(truckPaint.listOfDecals[1]);
        }
        else
        {
            truckPaint.listOfDecals[1].gameObject.SetActive(false);
        }

        truckPaint.listOfDecals[2].material.mainTexture = Constants.LoadDecalTexture(truckCustomization.decalTextuteHood);
        if (truckPaint.listOfDecals[2].material.mainTexture != null)
        {
            truckPaint.listOfDecals[2].gameObject.SetActive(true);
            Decal.BuildDecal(truckPaint.listOfDecals[2]);
        }
        else
        {
            truckPaint.listOfDecals[2].gameObject.SetActive(false);
        }

        truckPaint.listOfDecals[3].material.mainTexture = Constants.LoadDecalTexture(truckCustomization.decalTextuteBumper);
        if (truckPaint.listOfDecals[3].material.mainTexture != null)
        {
            truckPaint.listOfDecals[3].gameObject.SetActive(true);
            Decal.BuildDecal(truckPaint.listOfDecals[3]);
        }
        else
        {
            truckPaint.listOfDecals[3].gameObject.SetActive(false);
        }

        // Unlike saving, loading closes the panel at once.
        onLoadCustomization();
        Close();
    }

    public void OnButtonSlotClicked(int index)
    {
        // Slot 0 is always usable; higher slots need the unlock, and clicking a locked one starts
        // its purchase without selecting the slot.
        if (index > 0)
        {
            if (slotsUnlocked)
            {
                indexOfSelectedSlot = index;
                if (isSaveMode)
                {
                    cameraScreenShot.TakeShot();
                }
                else
                {
                    LoadCustomization();
                }
            }
            else
            {
                InAppManager.StartPurchase(UnityInAppController.ProductList.unlockworkshopslots.ToString());
            }
        }
        else
        {
            indexOfSelectedSlot = index;
            if (isSaveMode)
            {
                cameraScreenShot.TakeShot();
            }
            else
            {
                LoadCustomization();
            }
        }
    }

    void Close()
    {
        this.gameObject.SetActive(false);
    }
    public void OnButtonNotNowClicked()
    {
        Close();
    }

    void OnPurchaseFinished(string bundleId)
    {
        // Matches by substring, so any bundle id that contains the product name unlocks the slots
        // in this open panel.
        if (bundleId.Contains(UnityInAppController.ProductList.unlockworkshopslots.ToString()))
        {
            foreach (GameObject lockedImage in listOfLockedImages)
            {
                lockedImage.SetActive(false);
            }
            slotsUnlocked = true;
        }
    }
}
