// What each scene holds, built as the engine would load it from the scene file: the objects, wired as the
// Inspector would, inactive where a script switches them on later; art is blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Name of the scene loaded first; it has to match one of the names registered below.
    /// </summary>
    public const string First = "Splash";

    /// <summary>
    /// Maps scene names and prefab paths to their builders; this has to run before any scene or
    /// prefab is loaded.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("Splash", BuildSplash);
        EngineHost.RegisterScene("LoadScene", BuildLoadScene);
        EngineHost.RegisterScene("TruckStore", BuildTruckStore);
        EngineHost.RegisterScene("GameScene", BuildGameScene);
        EngineHost.RegisterScene("WorkShop", BuildWorkShop);
        // The dialog is a prefab, so its builder returns its root object instead of only adding
        // objects.
        EngineHost.RegisterPrefab("MessageDialog/CanvasMessageDialog", BuildMessageDialog);
        RegisterTrucks();
    }

    // ---- helpers ----
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        // SetParent with false keeps the local transform values unchanged; the active flag is
        // applied only after parenting.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Every call creates a new object, so two calls with the same name give two objects.
    /// </summary>
    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>A UI object: RectTransform, and the component asked for.</summary>
    public static T Ui<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        GameObject go = Obj(name, parent, active);
        // The RectTransform is added before the requested component, so the UI object has one when
        // that component is added.
        go.AddComponent<RectTransform>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The label text defaults to empty.
    /// </summary>
    public static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Ui<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static Button UiButton(string name, GameObject parent, bool active = true)
    {
        Button button = Ui<Button>(name, parent, active);
        // The Image becomes the button's graphic; without it, image would stay unset.
        button.image = button.gameObject.AddComponent<Image>();
        return button;
    }

    /// <summary>
    /// A placeholder material that carries only a name.
    /// </summary>
    public static Material Mat(string name)
    {
        return new Material { name = name };
    }

    /// <summary>
    /// A 1 by 1 texture that carries only a name.
    /// </summary>
    public static Texture2D Art(string name)
    {
        return new Texture2D(1, 1) { name = name };
    }

    // ---- Splash ----
    static void BuildSplash()
    {
        // Splash holds the managers, the fader, the version label and the music controller.
        Add<AdController>("AdController");
        Add<InAppManager>("InAppManager");
        LocalizationManager localization = Add<LocalizationManager>("LocalizationManager");
        // Two localization files loaded from Resources, English first and Portuguese second.
        localization.listOfLocalizationFiles = new[] { Resources.Load<TextAsset>("Localization/English"), Resources.Load<TextAsset>("Localization/Portuguese") };
        GameObject fader = Obj("ScreenFader");
        fader.AddComponent<RectTransform>();
        Image image = fader.AddComponent<Image>();
        image.color = Color.clear;
        image.enabled = false;
        // The fader's image starts clear and disabled.
        fader.AddComponent<ScreenFader>().imageFader = image;
        Add<SplashController>("SplashController");
        GameObject canvas = Ui<RectTransform>("Canvas", null).gameObject;
        Add<GameVersion>("GameVersion", canvas).textGameVersion = Label("TextGameVersion", canvas);
        GameObject music = Obj("GameMusicController");
        // The AudioSource sits on the same object as its controller.
        music.AddComponent<GameMusicController>().audioSource = music.AddComponent<AudioSource>();
    }

    // ---- LoadScene ----
    static void BuildLoadScene()
    {
        GameObject canvas = Ui<RectTransform>("Canvas", null).gameObject;
        // The progress text starts at 0%.
        Add<LoadScene>("LoadScene", canvas).textPercent = Label("TextPercent", canvas, "0%");
    }

    // ---- TruckStore ----
    static readonly string[] truckNames = { "Accelo", "Atego", "Atron", "Axor", "Actros", "MB1518" };
    /// <summary>
    /// Prices pair with truckNames by index (Accelo 3000, Atego 5000, up to MB1518 4500), so both
    /// arrays must keep the same length and order.
    /// </summary>
    static readonly int[] truckPrices = { 3000, 5000, 6500, 8000, 12000, 4500 };

    static void BuildTruckStore()
    {
        GameObject canvas = Ui<RectTransform>("Canvas", null).gameObject;
        StoreController store = Add<StoreController>("StoreController");
        store.textTruckName = Label("TextTruckName", canvas);
        store.textTruckDescription = Label("TextTruckDescription", canvas);
        store.textTruckPrice = Label("TextTruckPrice", canvas);
        store.textAvailableCache = Label("TextAvailableCache", canvas);
        store.buttonBuy = UiButton("ButtonBuy", canvas).gameObject;
        store.buttonSelect = UiButton("ButtonSelect", canvas).gameObject;
        store.buttonWorkshop = UiButton("ButtonWorkshop", canvas).gameObject;
        store.dropdownControlType = Ui<Dropdown>("DropdownControlType", canvas);
        store.pivotCamera = Obj("PivotCamera").transform;
        Camera camera = Add<Camera>("Main Camera", store.pivotCamera.gameObject);
        camera.tag = "MainCamera";
        // One TruckInfo per name; each truck object is created inactive at the root.
        store.listOfTruckInfo = new TruckInfo[truckNames.Length];
        for (int i = 0; i < truckNames.Length; i++)
        {
            store.listOfTruckInfo[i] = new TruckInfo
            {
                name = truckNames[i],
                description = "The " + truckNames[i] + ":<br>a truck for every road.",
                descriptionPtBr = "O " + truckNames[i] + ":<br>um caminhão para todas as estradas.",
                price = truckPrices[i],
                truck = Obj("Truck" + truckNames[i], null, false),
            };
        }
    }

    // ---- MessageDialog/CanvasMessageDialog ----
    static GameObject BuildMessageDialog()
    {
        // The dialog's root has no parent; each button except ButtonClose gets a child label named
        // Text.
        GameObject canvas = Obj("CanvasMessageDialog");
        canvas.AddComponent<RectTransform>();
        MessageDialog dialog = canvas.AddComponent<MessageDialog>();
        dialog.textTitle = Label("TextTitle", canvas);
        dialog.textMessage = Label("TextMessage", canvas);
        dialog.buttonConfirmationTrue = UiButton("ButtonConfirmationTrue", canvas).gameObject;
        dialog.buttonConfirmationFalse = UiButton("ButtonConfirmationFalse", canvas).gameObject;
        dialog.buttonOk = UiButton("ButtonOk", canvas).gameObject;
        dialog.buttonClose = UiButton("ButtonClose", canvas).gameObject;
        dialog.textButtonConfirmationTrue = Label("Text", dialog.buttonConfirmationTrue);
        dialog.textButtonConfirmationFalse = Label("Text", dialog.buttonConfirmationFalse);
        dialog.textButtonOk = Label("Text", dialog.buttonOk);
        return canvas;
    }
}
