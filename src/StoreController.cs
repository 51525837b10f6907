/*
 * Drives the truck selection screen. A static selected index moves through listOfTruckInfo, and
 * every change goes through RefreshSelectedTruck. That method shows only the chosen truck's model
 * and fills in its name, description, price and the buy, select and workshop buttons. Buying
 * spends in-game cash when the profile holds enough, and otherwise offers a store purchase; the
 * purchase-finished event is subscribed only while the object is enabled and refreshes the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreController : MonoBehaviour {
    /// <summary>
    /// Static, and its integer value is used directly as the index into listOfTruckInfo.
    /// </summary>
    public static VehicleType selectedVehicleType = VehicleType.accelo;

    public Text textTruckName;
    public Text textTruckDescription;
    public Text textTruckPrice;
    public Text textAvailableCache;

    public GameObject buttonBuy;
    public GameObject buttonSelect;
    public GameObject buttonWorkshop;

    public Transform pivotCamera;

    public TruckInfo[] listOfTruckInfo;

    public Dropdown dropdownControlType;

    public static StoreController Instance;

    private void Awake() {
        Instance = this;
    }

    private void OnEnable() {
        InAppManager.Instance.onPurchaseFinished += OnPurchaseFinished;
    }

    private void OnDisable() {
        InAppManager.Instance.onPurchaseFinished -= OnPurchaseFinished;
    }

    private void Start() {
        dropdownControlType.value = PlayerPrefs.GetInt("KEY_CONTROL_TYPE");

        selectedVehicleType = UserProfile.GetInstance().lastSelectedVehicle;

        // A saved vehicle past the end of the list falls back to the first truck, so the array
        // lookups stay in range. For example, index 7 with 5 entries resets to accelo.
        if ((int)selectedVehicleType >= listOfTruckInfo.Length) {
            selectedVehicleType = VehicleType.accelo;
        }

        RefreshSelectedTruck();

        ScreenFader.Execute(ScreenFader.Action.fadeIn);
    }

    /// <summary>
    /// Once the first truck is owned, a profile still at mission 0 is moved to mission 1 and saved;
    /// higher indices are left alone.
    /// </summary>
    private void CheckCompleteFirstMission() {
        if (InAppManager.OwnProduct(VehicleType.accelo.ToString())) {
            if (UserProfile.GetInstance().lastMissionIndex == 0) {
                UserProfile.GetInstance().lastMissionIndex = 1;
                UserProfile.Save();
            }
        }
    }

    public void RefreshSelectedTruck() {
        CheckCompleteFirstMission();
        textAvailableCache.text = string.Format("{0:C2}", UserProfile.GetInstance().availableCache);

        foreach (TruckInfo truckInfo in listOfTruckInfo) {
            truckInfo.truck.SetActive(false);
        }

        listOfTruckInfo[(int)selectedVehicleType].truck.SetActive(true);
        textTruckName.text = listOfTruckInfo[(int)selectedVehicleType].name;

        // Portuguese as the system language picks the second description, and any other language
        // uses the default one.
        string desc = Application.systemLanguage == SystemLanguage.Portuguese ? listOfTruckInfo[(int)selectedVehicleType].descriptionPtBr : listOfTruckInfo[(int)selectedVehicleType].description;

        textTruckDescription.text = ToolBox.FormatText(desc);

        // The price is yellow when the cash covers it and red when it does not. For example, 6000
        // cash against a price of 7000 shows red.
        if (UserProfile.GetInstance().availableCache >= listOfTruckInfo[(int)selectedVehicleType].price) {
            textTruckPrice.text = LocalizationManager.GetText("PRICE") + ":\n<color=#FFFF00>" + string.Format("{0:C2}", listOfTruckInfo[(int)selectedVehicleType].price) + "</color>";
        } else {
            textTruckPrice.text = LocalizationManager.GetText("PRICE") + ":\n<color=#FF4444>" + string.Format("{0:C2}", listOfTruckInfo[(int)selectedVehicleType].price) + "</color>";
        }

        // Resets the camera pivot so each newly shown truck starts from the default view.
        pivotCamera.rotation = Quaternion.identity;

        if (InAppManager.OwnProduct(selectedVehicleType.ToString())) {
            buttonSelect.SetActive(true);
            buttonBuy.SetActive(false);
        } else {
            buttonSelect.SetActive(false);
            buttonBuy.SetActive(true);
        }

        // These three trucks hide the workshop button, and every other truck shows it.
        if (selectedVehicleType == VehicleType.accelo || selectedVehicleType == VehicleType.actros || selectedVehicleType == VehicleType.atron) {
            buttonWorkshop.SetActive(false);
        } else {
            buttonWorkshop.SetActive(true);
        }
    }

    public void OnButtonPreviousClicked() {
        // Previous wraps from accelo to mb1518 and Next wraps from mb1518 to accelo, so those two
        // enum values bound the cycle.
        if (selectedVehicleType == VehicleType.accelo) {
            selectedVehicleType = VehicleType.mb1518;
        } else {
            selectedVehicleType--;
        }

        RefreshSelectedTruck();
    }

    public void OnButtonNextClicked() {
        if (selectedVehicleType == VehicleType.mb1518) {
            selectedVehicleType = VehicleType.accelo;
        } else {
            selectedVehicleType++;
        }

        RefreshSelectedTruck();
    }

    public void OnButtonWorkshopClicked() {
        // Stores the choice in memory without calling Save, unlike OnButtonSelectClicked.
        UserProfile.GetInstance().lastSelectedVehicle = selectedVehicleType;

        WorkshopController.previousScene = LoadScene.GetCurrentScene();
        LoadScene.OpenScene("WorkShop");
    }

    public void OnButtonSelectClicked() {
        UserProfile.GetInstance().lastSelectedVehicle = selectedVehicleType;
        UserProfile.Save();
        OnButtonBackClicked();
    }

    public void OnButtonBackClicked() {
        LoadScene.OpenScene("GameScene");
    }

    public void OnButtonBuyClicked() {
        // With enough cash, the truck is marked owned locally and its price is deducted. Otherwise
        // a dialog quotes the store price, and answering Yes starts the purchase.
        if (UserProfile.GetInstance().availableCache >= listOfTruckInfo[(int)selectedVehicleType].price) {
            InAppManager.SetProductAsOwned(InAppManager.GetProductBundleId(selectedVehicleType.ToString()));
            UserProfile.GetInstance().availableCache -= listOfTruckInfo[(int)selectedVehicleType].price;
            UserProfile.Save();
            RefreshSelectedTruck();
        } else {
            string price = InAppManager.GetProductPrice(selectedVehicleType.ToString());
            string msg = LocalizationManager.GetText("BUY_TRUCK_QUESTION").Replace("#PRICE#", price);
            MessageDialogCreator.ShowMessageDialog(string.Empty, msg, LocalizationManager.GetText("YES"), LocalizationManager.GetText("NO"), OnButtonDialogYesClicked, null, null);
        }

        // Runs on both branches, so after a deduction the cash label matches the profile.
        textAvailableCache.text = string.Format("{0:C2}", UserProfile.GetInstance().availableCache);
    }

    private void OnButtonDialogYesClicked(object data) {
        InAppManager.StartPurchase(selectedVehicleType.ToString());
    }

    public void OnButtonMoreInfoClicked() {
        Application.OpenURL("http://www.truckdealer.example/produtos/caminhoes/");
    }

    /// <summary>
    /// The bundle id is ignored; the whole view is rebuilt from current ownership.
    /// </summary>
    private void OnPurchaseFinished(string bundleId) {
        RefreshSelectedTruck();
    }

    /// <summary>
    /// Saves the dropdown index, which Start restores into the control-type dropdown.
    /// </summary>
    public void OnValueChange(Dropdown sender) {
        PlayerPrefs.SetInt("KEY_CONTROL_TYPE", sender.value);
    }
}
