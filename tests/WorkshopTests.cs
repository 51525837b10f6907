/*
 * Exercises the paint workshop scene. A helper opens it for a chosen truck, optionally after
 * buying products, and the tests then recolour parts through the colour composer sliders, toggle
 * decals through option buttons, and save or load customizations through the save panel's slots.
 * Results are read from the truck's materials and decals, the panel's previews and lock images,
 * and the JSON that PlayerPrefs holds under KEY_CUSTOMIZATION_TRUCK. Leaving the workshop and
 * loading the game scene then show which changes survive.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorkshopTests
{
    /// <summary>
    /// Purchases, the selected truck and previousScene are all set before WorkShop loads, because
    /// the workshop reads them at startup. One frame lets that startup run before the controller is
    /// looked up.
    /// </summary>
    static WorkshopController Workshop(VehicleType truck, params string[] owned)
    {
        Play.Scene("Splash");
        foreach (string product in owned) Play.Pay(product);
        UserProfile.GetInstance().lastSelectedVehicle = truck;
        WorkshopController.previousScene = "TruckStore";
        EngineHost.LoadScene("WorkShop");
        EngineHost.RunFrames(1);
        return Object.FindObjectOfType<WorkshopController>();
    }

    static PanelSaveCustomPaint Panel(WorkshopController workshop) { return workshop.panelSaveCustomPaint; }
    static ButtonWorkshopOptions Option(string name) { return Play.Find<ButtonWorkshopOptions>(name); }

    /// <summary>
    /// After the slot click, one simulated second passes so that the preview and the panel closing,
    /// both checked afterwards, have taken place.
    /// </summary>
    static void SaveSlot(WorkshopController workshop, int slot)
    {
        workshop.OnButtonSaveClicked();
        Panel(workshop).OnButtonSlotClicked(slot);
        EngineHost.RunSeconds(1);
    }

    [Fact]
    public void J31_PaintPartsWithTheSlidersAndLeaveRestoresUnsavedColours()
    {
        // Index 1 is the truck shown. Its first material is the composer's target, the first part
        // button is green and zoom starts at 60.
        WorkshopController workshop = Workshop(VehicleType.atego);
        TruckPaint paint = workshop.listOfTruckPaint[1];
        Color original = paint.listOfMaterials[0].color;
        Assert.True(paint.truck.activeSelf);
        Assert.False(workshop.listOfTruckPaint[0].truck.activeSelf);
        Assert.Equal(60, workshop.sliderZoomCamera.value);
        Assert.Equal(Color.green, workshop.listOfButtons[0].image.color);
        ColorComposerController composer = workshop.colorComposerController;
        Assert.Same(paint.listOfMaterials[0], composer.targetMaterial);
        Assert.Equal(original.b, composer.sliderBlue.value);

        // Slider values raise no event here, so OnValueChanged is called by hand. Green 0.25 then
        // lands directly in the material colour.
        composer.sliderGreen.value = 0.25f;
        composer.OnValueChanged(composer.sliderGreen);
        Assert.Equal(0.25f, paint.listOfMaterials[0].color.g);
        // Switching to the second part turns the first button back to white, retargets the
        // composer and loads the sliders from the new material.
        workshop.OnButtonMaterial02Clicked(workshop.listOfButtons[1]);
        Assert.Equal(Color.white, workshop.listOfButtons[0].image.color);
        Assert.Same(paint.listOfMaterials[1], composer.targetMaterial);
        Assert.Equal(paint.listOfMaterials[1].color.r, composer.sliderRed.value);

        // The rotate slider sets the pivot's yaw in degrees, and the zoom slider sets the main
        // camera's field of view directly.
        workshop.sliderRotateCamera.value = 90;
        workshop.OnSliderRotateValueChange();
        Assert.Equal(90, workshop.pivotCamera.eulerAngles.y, 2);
        workshop.sliderZoomCamera.value = 30;
        workshop.OnSliderZoomValueChange();
        Assert.Equal(30, Camera.main.fieldOfView);

        // The test leaves without saving. Eight seconds later the store is active and the edited
        // material has its original colour again.
        workshop.OnButtonBackClicked();
        EngineHost.RunSeconds(8);
        Assert.Equal("TruckStore", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(original, paint.listOfMaterials[0].color);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J32_SaveToSlotsAndLoadBack()
    {
        // Owning the decals product lets the hood decal be saved. The colour is written straight
        // onto the material.
        WorkshopController workshop = Workshop(VehicleType.accelo, "unlockworkshopdecals");
        TruckPaint paint = workshop.listOfTruckPaint[0];
        paint.listOfMaterials[0].color = new Color(0.1f, 0.2f, 0.3f);
        Option("ButtonHoodStar").OnButtonWorkshopDecalHoodClicked(1);
        // Saving to slot 0 stores a base64 preview, shows it as a sprite and closes the panel. The
        // stored list is indexed by slot, so slot 0 is element 0.
        SaveSlot(workshop, 0);
        TruckCustomization saved = paint.truckCustomizationList.listOfTruckCustomization[0];
        Assert.NotEqual("", saved.previewImageB64);
        Assert.NotNull(Panel(workshop).listOfButtonPreview[0].sprite);
        Assert.False(Panel(workshop).gameObject.activeSelf);
        string json = PlayerPrefs.GetString(Constants.KEY_CUSTOMIZATION_TRUCK + "0");
        TruckCustomizationList stored = JsonUtility.FromJson<TruckCustomizationList>(json);
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f), stored.listOfTruckCustomization[0].listOfColors[0]);
        Assert.Equal("DecalHoodStar", stored.listOfTruckCustomization[0].decalTextuteHood);
        // An unused door decal is stored as an empty string.
        Assert.Equal("", stored.listOfTruckCustomization[0].decalTextuteDoor);

        // After the colour and door decal change, loading slot 0 brings back the saved colour,
        // hides door decal 0 and shows the hood decal at index 2 with its saved texture.
        paint.listOfMaterials[0].color = Color.black;
        Option("ButtonDoorFlames").OnButtonWorkshopDecalDoorClicked(1);
        workshop.OnButtonLoadClicked();
        Panel(workshop).OnButtonSlotClicked(0);
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f), paint.listOfMaterials[0].color);
        Assert.False(paint.listOfDecals[0].gameObject.activeSelf);
        Assert.True(paint.listOfDecals[2].gameObject.activeSelf);
        Assert.Equal("DecalHoodStar", paint.listOfDecals[2].material.mainTexture.name);

        // In the game scene the chosen truck is dressed from the saved customization. After two
        // frames the hood decal has been built only once.
        EngineHost.LoadScene("GameScene");
        EngineHost.RunFrames(2);
        CreateCustomDecal dressed = GameController.GetVehicle().GetComponent<CreateCustomDecal>();
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f), dressed.listOfMaterials[0].color);
        Assert.True(dressed.decalHood.gameObject.activeSelf);
        Assert.False(dressed.decalLeft.gameObject.activeSelf);
        Assert.Equal(1, dressed.decalHood.buildCount);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SaveSlots_LockedUntilOwnedAndPaidDecalsAskToUnlock()
    {
        // Nothing is owned, so slot 1 is locked. The save leaves the panel open, keeps the lock
        // image, buys nothing and writes no preview.
        WorkshopController workshop = Workshop(VehicleType.accelo);
        PanelSaveCustomPaint panel = Panel(workshop);
        SaveSlot(workshop, 1);
        Assert.True(panel.gameObject.activeSelf);
        Assert.True(panel.listOfLockedImages[0].activeSelf);
        Assert.False(InAppManager.OwnProduct("unlockworkshopslots"));
        Assert.Equal("", workshop.listOfTruckPaint[0].truckCustomizationList.listOfTruckCustomization[1].previewImageB64);
        // Paying while the panel is open removes the lock images at once.
        Play.Pay("unlockworkshopslots");
        Assert.False(panel.listOfLockedImages[1].activeSelf);
        panel.OnButtonNotNowClicked();

        // A paid door decal without the decals product makes the save ask to unlock. Confirming
        // grants nothing in this run and nothing is written for the truck.
        Option("ButtonDoorFlames").OnButtonWorkshopDecalDoorClicked(1);
        SaveSlot(workshop, 2);
        MessageDialog dialog = Object.FindObjectOfType<MessageDialog>();
        Assert.Equal(LocalizationManager.GetText("ASK_UNLOCK_DECALS"), dialog.textMessage.text);
        dialog.OnButtonConfirmationTrue();
        Assert.False(InAppManager.OwnProduct("unlockworkshopdecals"));
        Assert.Equal("", PlayerPrefs.GetString(Constants.KEY_CUSTOMIZATION_TRUCK + "0"));

        // Door option 0 removes the paid decal, so the same slot 2 save then goes through.
        Option("ButtonDoorNone").OnButtonWorkshopDecalDoorClicked(0);
        Assert.False(workshop.listOfTruckPaint[0].listOfDecals[0].gameObject.activeSelf);
        SaveSlot(workshop, 2);
        Assert.NotEqual("", workshop.listOfTruckPaint[0].truckCustomizationList.listOfTruckCustomization[2].previewImageB64);
    }

    [Fact]
    public void SavedColoursStayWhenLeaving()
    {
        // The colour was saved to slot 0 before leaving, so cyan stays on the material, unlike the
        // unsaved case in J31.
        WorkshopController workshop = Workshop(VehicleType.accelo);
        Material part = workshop.listOfTruckPaint[0].listOfMaterials[1];
        part.color = Color.cyan;
        SaveSlot(workshop, 0);
        EngineHost.LoadScene("TruckStore");
        Assert.Equal(Color.cyan, part.color);
    }

    [Fact]
    public void J33_WorkshopMenusSlideAndDecalOptionsHighlight()
    {
        // Custom paint slides the workshop menu to -100 and the paint panel to 120 over a second.
        // Back moves them to -160 and 55.
        Workshop(VehicleType.accelo, "unlockworkshopdecals");
        WorkshopMenuController menu = Object.FindObjectOfType<WorkshopMenuController>();
        menu.OnButtonCustomPaintClicked();
        EngineHost.RunSeconds(1);
        Assert.Equal(-100, menu.rectTransformWorkshopMenu.anchoredPosition.x);
        Assert.Equal(120, menu.rectTransformCustomPaint.anchoredPosition.x);
        menu.OnButtonBackClicked();
        EngineHost.RunSeconds(1);
        Assert.Equal(-160, menu.rectTransformCustomPaint.anchoredPosition.x);
        Assert.Equal(55, menu.rectTransformWorkshopMenu.anchoredPosition.x);

        ButtonMultiOptions multi = Object.FindObjectOfType<ButtonMultiOptions>();
        Assert.False(Option("ButtonHoodStar").transform.Find("IconLocked").GetComponent<Image>().enabled);
        multi.OnButtonShowCamerasClicked();
        EngineHost.RunSeconds(1);
        // Opening the camera options spaces the buttons 60 apart from 100, so index 3 ends at 100
        // + 60 * 3 = 280. A second click collapses it to (50, -50).
        Assert.Equal(100 + 60 * 3, multi.listOfRectTransform[3].anchoredPosition.x);
        Assert.Null(GameObject.Find("IconLocked"));
        multi.OnButtonShowCamerasClicked();
        EngineHost.RunSeconds(1);
        Assert.Equal(new Vector2(50, -50), multi.listOfRectTransform[3].anchoredPosition);

        TruckPaint paint = Object.FindObjectOfType<WorkshopController>().listOfTruckPaint[0];
        // Door option 1 shows decal 1 with the right flame texture and turns its button green. A
        // bumper pick turns the door button white again, so only the last pick is highlighted.
        // Door option 0 hides both door decals.
        Option("ButtonDoorFlames").OnButtonWorkshopDecalDoorClicked(1);
        Assert.True(paint.listOfDecals[1].gameObject.activeSelf);
        Assert.Equal("DecalDoorFlamesRight", paint.listOfDecals[1].material.mainTexture.name);
        Assert.Equal(Color.green, Option("ButtonDoorFlames").GetComponent<Image>().color);
        Option("ButtonBumperStripe").OnButtonWorkshopDecalBumperClicked(1);
        Assert.Equal(Color.white, Option("ButtonDoorFlames").GetComponent<Image>().color);
        Assert.True(paint.listOfDecals[3].gameObject.activeSelf);
        Option("ButtonDoorNone").OnButtonWorkshopDecalDoorClicked(0);
        Assert.False(paint.listOfDecals[0].gameObject.activeSelf || paint.listOfDecals[1].gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
}
