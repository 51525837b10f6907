/*
 * Drives the truck store through its controller's button handlers and reads the results back from
 * named UI texts, the controller's fields, the user profile and PlayerPrefs. Each test first loads
 * a scene through Play or EngineHost, so that Store() has a StoreController.Instance to return.
 * The tests cover wrap-around browsing, price colouring against cash, the localised description,
 * buying with cash or through a purchase dialog, and leaving for the workshop or the game.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    static StoreController Store() { return StoreController.Instance; }
    static string Text(string name) { return Play.Find<Text>(name).text; }

    [Fact]
    public void J7_BrowseWrapsAndShowsEachTruck()
    {
        // The control type is saved before TruckStore loads, so the dropdown check below shows
        // that the store picks up the stored preference at startup.
        Play.Scene("Splash");
        PlayerPrefs.SetInt("KEY_CONTROL_TYPE", 1);
        EngineHost.LoadScene("TruckStore");
        EngineHost.RunFrames(1);
        StoreController store = Store();
        Assert.Equal(1, store.dropdownControlType.value);
        Assert.Equal("Accelo", Text("TextTruckName"));
        Assert.True(store.listOfTruckInfo[0].truck.activeSelf);
        Assert.True(store.buttonBuy.activeSelf);
        Assert.False(store.buttonSelect.activeSelf);
        Assert.False(store.buttonWorkshop.activeSelf);

        // Previous from index 0 wraps to the last entry. Its workshop button appears and the first
        // truck's model is hidden, so only the shown truck stays active.
        store.OnButtonPreviousClicked();
        Assert.Equal("MB1518", Text("TextTruckName"));
        Assert.True(store.buttonWorkshop.activeSelf);
        Assert.False(store.listOfTruckInfo[0].truck.activeSelf);
        store.OnButtonNextClicked();
        Assert.Equal("Accelo", Text("TextTruckName"));
        // Next from the wrapped position returns to index 0, and one more Next reaches index 1.
        store.OnButtonNextClicked();
        Assert.Equal(VehicleType.atego, StoreController.selectedVehicleType);
        Assert.Contains("\n", Text("TextTruckDescription"));
        // 6000 is the starting cash. {0:C2} formats it with the current culture's currency symbol
        // and two decimals.
        Assert.Contains(string.Format("{0:C2}", 6000), Text("TextAvailableCache"));
    }

    [Fact]
    public void PriceColour_YellowWhenCashCoversItRedWhenNot()
    {
        Play.Scene("TruckStore");
        StoreController store = Store();
        Assert.Contains("#FFFF00", Text("TextTruckPrice"));
        // Four Next clicks from index 0 reach index 4, whose price is above the starting cash, so
        // the price shows red. Setting cash exactly equal to that price and refreshing turns it
        // yellow, which shows that equal cash counts as affordable.
        for (int i = 0; i < 4; i++) store.OnButtonNextClicked();
        Assert.Equal(VehicleType.actros, StoreController.selectedVehicleType);
        Assert.Contains("#FF4444", Text("TextTruckPrice"));
        UserProfile.GetInstance().availableCache = store.listOfTruckInfo[4].price;
        store.RefreshSelectedTruck();
        Assert.Contains("#FFFF00", Text("TextTruckPrice"));
    }

    [Fact]
    public void Description_PortugueseForPortugueseSystems()
    {
        // The UI culture is restored in finally so that later tests run under the original culture
        // even if the assertion fails.
        CultureInfo before = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("pt-BR");
            Play.Scene("TruckStore");
            Assert.Equal(ToolBox.FormatText(Store().listOfTruckInfo[0].descriptionPtBr), Text("TextTruckDescription"));
        }
        finally { CultureInfo.CurrentUICulture = before; }
    }

    [Fact]
    public void OwningAcceloCompletesTheFirstMission()
    {
        Play.Scene("TruckStore");
        Assert.Equal(0, UserProfile.GetInstance().lastMissionIndex);
        // Paying for the first truck's product moves lastMissionIndex from 0 to 1 and makes the
        // truck selectable without pressing Buy.
        Play.Pay("accelo");
        Assert.Equal(1, UserProfile.GetInstance().lastMissionIndex);
        Assert.True(Store().buttonSelect.activeSelf);
    }

    [Fact]
    public void J8_BuyWithCashOrAskToPurchase()
    {
        Play.Scene("TruckStore");
        StoreController store = Store();
        // The first truck is affordable from 6000. Buy deducts its price, marks it owned and
        // writes the profile JSON under USER_PROFILE_KEY.
        store.OnButtonBuyClicked();
        Assert.True(InAppManager.OwnProduct("accelo"));
        Assert.Equal(6000 - store.listOfTruckInfo[0].price, UserProfile.GetInstance().availableCache);
        Assert.Contains("\"availableCache\":" + UserProfile.GetInstance().availableCache, PlayerPrefs.GetString("USER_PROFILE_KEY"));
        Assert.True(store.buttonSelect.activeSelf);

        // Index 4 costs more than the cash, so Buy opens a dialog with #PRICE# replaced by the
        // store price. Confirming does not grant ownership in this run and leaves the cash
        // unchanged.
        for (int i = 0; i < 4; i++) store.OnButtonNextClicked();
        store.OnButtonBuyClicked();
        MessageDialog dialog = Object.FindObjectOfType<MessageDialog>();
        Assert.Contains(InAppManager.GetProductPrice("actros"), dialog.textMessage.text);
        Assert.DoesNotContain("#PRICE#", dialog.textMessage.text);
        dialog.OnButtonConfirmationTrue();
        Assert.False(InAppManager.OwnProduct("actros"));
        Assert.Equal(6000 - store.listOfTruckInfo[0].price, UserProfile.GetInstance().availableCache);
    }

    [Fact]
    public void J9_LeaveTheStoreForTheGameOrTheWorkshop()
    {
        Play.Scene("TruckStore");
        StoreController store = Store();
        // Index 1 is selected before entering the workshop, so the profile records it.
        // previousScene tells the workshop where to return.
        store.OnButtonNextClicked();
        store.OnButtonWorkshopClicked();
        Assert.Equal("TruckStore", WorkshopController.previousScene);
        Assert.Equal("WorkShop", PlayerPrefs.GetString("NEXT_SCENE_NAME"));
        Assert.Equal(VehicleType.atego, UserProfile.GetInstance().lastSelectedVehicle);

        // Setting the dropdown value raises no event here, so the handler is called by hand.
        store.dropdownControlType.value = 1;
        store.OnValueChange(store.dropdownControlType);
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.KEY_CONTROL_TYPE));
        store.OnButtonMoreInfoClicked();
        Assert.Equal(Constants.VALVARA_DIESEL_TRUCK_SITE, EngineHost.OpenedUrls[0]);

        // One more Next gives index 2. Select saves it as lastSelectedVehicle 2, and after 8
        // simulated seconds the game scene holds a Truck-tagged object of that name.
        store.OnButtonNextClicked();
        store.OnButtonSelectClicked();
        Assert.Contains("\"lastSelectedVehicle\":2", PlayerPrefs.GetString("USER_PROFILE_KEY"));
        EngineHost.RunSeconds(8);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal("Atron", GameObject.FindGameObjectsWithTag("Truck")[0].name);
    }
}
