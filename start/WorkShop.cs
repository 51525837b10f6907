// The WorkShop scene: the camera rig, the six paintable trucks with their decals and saved slots, the paint
// and decal menus and the save/load panel, wired as the Inspector would.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // ---- WorkShop ----
    static readonly Color[] workshopPaint = { Color.red, Color.blue, Color.yellow, Color.green, Color.white, Color.black };
    /// <summary>
    /// Four decal slots per truck, created in this order.
    /// </summary>
    static readonly string[] workshopDecals = { "DecalDoorLeft", "DecalDoorRight", "DecalHood", "DecalBumper" };
    /// <summary>
    /// Save slots per truck; slot 0 is open, and each later slot gets a lock image.
    /// </summary>
    const int workshopSlots = 3;

    static void BuildWorkShop()
    {
        // Camera rig: the main camera orbits with the pivot; the photo camera renders the save previews.
        GameObject pivot = Obj("PivotCamera");
        // The main camera is a child of the pivot, so it moves with the pivot.
        Camera camera = Add<Camera>("Main Camera", pivot);
        camera.tag = "MainCamera";
        CameraScreenShot screenShot = Add<CameraScreenShot>("CameraScreenShot", pivot);
        // The screenshot camera renders into a 64×64 texture with a 24-bit depth buffer and is
        // disabled, so it does not draw every frame.
        screenShot.resWidth = 64;
        screenShot.resHeight = 64;
        screenShot.currentCamera = screenShot.gameObject.AddComponent<Camera>();
        screenShot.currentCamera.targetTexture = new RenderTexture(64, 64, 24);
        screenShot.currentCamera.enabled = false;

        WorkshopController workshop = Add<WorkshopController>("WorkshopController");
        workshop.pivotCamera = pivot.transform;
        workshop.listOfTruckPaint = new TruckPaint[truckNames.Length];
        // Truck i gets colour i and the next colour, wrapping around; MB1518, the sixth, gets
        // black and red, so workshopPaint must be at least as long as truckNames.
        for (int i = 0; i < truckNames.Length; i++)
            workshop.listOfTruckPaint[i] = WorkshopTruck(truckNames[i], workshopPaint[i], workshopPaint[(i + 1) % workshopPaint.Length]);

        GameObject canvas = Ui<RectTransform>("Canvas", null).gameObject;
        workshop.sliderRotateCamera = Ui<Slider>("SliderRotateCamera", canvas);
        // The rotation slider spans 0 to 360, and zoom spans 20 to 80.
        workshop.sliderRotateCamera.maxValue = 360;
        workshop.sliderZoomCamera = Ui<Slider>("SliderZoomCamera", canvas);
        workshop.sliderZoomCamera.minValue = 20;
        workshop.sliderZoomCamera.maxValue = 80;

        // Menus: the workshop menu slides its three panels in and out.
        WorkshopMenuController menu = Ui<WorkshopMenuController>("WorkshopMenu", canvas);
        // The three panels are children of the menu object.
        menu.rectTransformWorkshopMenu = Ui<RectTransform>("PanelWorkshopMenu", menu.gameObject);
        menu.rectTransformCustomPaint = Ui<RectTransform>("PanelCustomPaint", menu.gameObject);
        menu.rectTransformDecal = Ui<RectTransform>("PanelDecal", menu.gameObject);

        // Custom paint: the two paint-part buttons and the RGB composer.
        GameObject paint = menu.rectTransformCustomPaint.gameObject;
        // Two buttons, one for each of a TruckPaint's two materials.
        workshop.listOfButtons = new[] { UiButton("ButtonMaterial01", paint), UiButton("ButtonMaterial02", paint) };
        ColorComposerController composer = Ui<ColorComposerController>("ColorComposerController", paint);
        composer.sliderRed = Ui<Slider>("Red", composer.gameObject);
        composer.sliderGreen = Ui<Slider>("Green", composer.gameObject);
        composer.sliderBlue = Ui<Slider>("Blue", composer.gameObject);
        workshop.colorComposerController = composer;

        // Decals: the multi-options button fans out the option buttons of DecalOptions.
        ButtonMultiOptions multi = Ui<ButtonMultiOptions>("ButtonMultiOptions", menu.rectTransformDecal.gameObject);
        // Timing and spacing values for the decal option buttons are set here.
        multi.animationTime = 0.25f;
        multi.offset = 100;
        multi.setp = 60;
        ButtonsParent options = Ui<ButtonsParent>("DecalOptions", multi.gameObject);
        // The first option is free and has no texture; the door flames option carries two
        // textures, one for each side.
        ButtonWorkshopOptions[] buttons =
        {
            DecalOption("ButtonDoorNone", options.gameObject, workshop, false),
            DecalOption("ButtonDoorFlames", options.gameObject, workshop, true, Art("DecalDoorFlames"), Art("DecalDoorFlamesRight")),
            DecalOption("ButtonHoodStar", options.gameObject, workshop, true, Art("DecalHoodStar")),
            DecalOption("ButtonBumperStripe", options.gameObject, workshop, true, Art("DecalBumperStripe")),
        };
        options.listOfButtonBackground = new Image[buttons.Length];
        multi.listOfRectTransform = new RectTransform[buttons.Length];
        // Background images and rect transforms are listed in the same order as the buttons.
        for (int i = 0; i < buttons.Length; i++)
        {
            options.listOfButtonBackground[i] = buttons[i].GetComponent<Image>();
            multi.listOfRectTransform[i] = buttons[i].GetComponent<RectTransform>();
        }

        // Save/load panel: one preview per slot; slots 1 and up are locked until bought.
        PanelSaveCustomPaint panel = Ui<PanelSaveCustomPaint>("PanelSaveCustomPaint", canvas, false);
        panel.cameraScreenShot = screenShot;
        panel.listOfButtonPreview = new Image[workshopSlots];
        // There is one lock fewer than the number of slots: slot i's lock goes at index i - 1, so
        // with 3 slots, slots 1 and 2 use indexes 0 and 1.
        panel.listOfLockedImages = new GameObject[workshopSlots - 1];
        for (int i = 0; i < workshopSlots; i++)
        {
            Button slot = UiButton("ButtonSlot" + i, panel.gameObject);
            panel.listOfButtonPreview[i] = slot.image;
            if (i > 0) panel.listOfLockedImages[i - 1] = Ui<Image>("ImageLocked", slot.gameObject).gameObject;
        }
        panel.textHelpSave = Label("TextHelpSave", panel.gameObject, "Choose a slot to save");
        panel.textHelpLoad = Label("TextHelpLoad", panel.gameObject, "Choose a slot to load");
        workshop.panelSaveCustomPaint = panel;
    }

    /// <summary>A truck (inactive until selected), its two paint materials, its four decals and its save slots.</summary>
    static TruckPaint WorkshopTruck(string name, Color paint01, Color paint02)
    {
        // The truck starts inactive.
        GameObject truck = Obj("Truck" + name, null, false);
        TruckPaint truckPaint = new TruckPaint { truck = truck };
        Material material01 = Mat(name + "Paint01");
        material01.color = paint01;
        Material material02 = Mat(name + "Paint02");
        material02.color = paint02;
        truckPaint.listOfMaterials = new[] { material01, material02 };
        truckPaint.listOfDecals = new Decal[workshopDecals.Length];
        for (int i = 0; i < workshopDecals.Length; i++)
        {
            truckPaint.listOfDecals[i] = Add<Decal>(workshopDecals[i], truck, false);
            // Each decal material is named truck plus decal, for example AcceloDecalHood.
            truckPaint.listOfDecals[i].material = Mat(name + workshopDecals[i]);
        }
        // Every slot starts with empty strings and two colours left at the default (0, 0, 0, 0),
        // so no field is null before a load.
        truckPaint.truckCustomizationList = new TruckCustomizationList { listOfTruckCustomization = new TruckCustomization[workshopSlots] };
        for (int i = 0; i < workshopSlots; i++)
        {
            truckPaint.truckCustomizationList.listOfTruckCustomization[i] = new TruckCustomization
            {
                previewImageB64 = "",
                listOfColors = new Color[2],
                decalTextuteDoor = "",
                decalTextuteHood = "",
                decalTextuteBumper = "",
            };
        }
        return truckPaint;
    }

    /// <summary>A decal option button; a paid one carries the lock icon that a purchase hides.</summary>
    static ButtonWorkshopOptions DecalOption(string name, GameObject parent, WorkshopController workshop, bool paid, params Texture[] textures)
    {
        // Every option button shares the same workshop controller and gets the textures passed in.
        Button button = UiButton(name, parent);
        ButtonWorkshopOptions option = button.gameObject.AddComponent<ButtonWorkshopOptions>();
        option.workshopController = workshop;
        option.listTexture = textures;
        // No field refers to the lock icon; only its IconLocked tag marks it.
        if (paid) Ui<Image>("IconLocked", button.gameObject).gameObject.tag = "IconLocked";
        return option;
    }
}
