/*
 * Runs the truck paint workshop. On start it shows the truck chosen in the user profile, loads
 * saved customizations from PlayerPrefs and snapshots the colors of that truck's first two
 * materials. Material buttons point a color composer at one of those materials, and the sliders
 * turn a camera pivot and set the main camera's field of view. Save and load open a shared panel,
 * and its save or load events clear the snapshot; otherwise, disabling the controller restores the
 * snapshot, which discards unsaved painting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorkshopController : MonoBehaviour 
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; the back button opens the scene it names.
    /// </summary>
    public static string previousScene;

    public Transform pivotCamera;
    public Slider sliderRotateCamera;
    public Slider sliderZoomCamera;

    public ColorComposerController colorComposerController;

    private int selectedTruck = 0;
    public TruckPaint[] listOfTruckPaint;

    public Button[] listOfButtons;
    public PanelSaveCustomPaint panelSaveCustomPaint;

    private Color[] listOfOriginalColors = null;
    
	private void Start () 
    {
        // Seeding the sliders from the current yaw and field of view keeps the first slider change
        // from making the camera jump.
        sliderRotateCamera.value = pivotCamera.eulerAngles.y;
        sliderZoomCamera.value = Camera.main.fieldOfView;

        // The profile's vehicle value becomes an index into listOfTruckPaint, so it must fall
        // within that array.
        selectedTruck = (int)UserProfile.GetInstance().lastSelectedVehicle;
        listOfTruckPaint[selectedTruck].truck.SetActive(true);

        OnButtonMaterial01Clicked(listOfButtons[0]);

        // Load all of customized trucks
        for (int i=0; i<listOfTruckPaint.Length; i++)
        {
            // Each truck index has its own key, e.g. KEY_CUSTOMIZATION_TRUCK_2; a missing key
            // returns an empty string, which the length check skips.
            string key = "KEY_CUSTOMIZATION_TRUCK_" + i;
            string saveJSON = PlayerPrefs.GetString(key);

            if (saveJSON.Length > 0)
            {
                TruckCustomizationList truckCustomizationList = JsonUtility.FromJson<TruckCustomizationList>(saveJSON);
                listOfTruckPaint[i].truckCustomizationList = truckCustomizationList;
            }
        }

        // Snapshot the entry colors so OnDisable can undo unsaved painting.
        BackupColors();

        ScreenFader.Execute(ScreenFader.Action.fadeIn);
	}

    private void OnEnable()
    {
        panelSaveCustomPaint.onSaveCustomization += OnSaveCustomization;
        panelSaveCustomPaint.onLoadCustomization += OnLoadCustomization;
    }

    private void OnDisable()
    {
        // Restores before unsubscribing, and does nothing if a save or load has already cleared
        // the snapshot.
        RestoreBackup();

        panelSaveCustomPaint.onSaveCustomization -= OnSaveCustomization;
        panelSaveCustomPaint.onLoadCustomization -= OnLoadCustomization;
    }

    public void OnSliderRotateValueChange()
    {
        Vector3 rotation = pivotCamera.eulerAngles;
        rotation.y = sliderRotateCamera.value;

        pivotCamera.eulerAngles = rotation;
    }

    public void OnSliderZoomValueChange()
    {
        Camera.main.fieldOfView = sliderZoomCamera.value;
    }

    private void BackupColors()
    {
        // The array is sized by the material count, but only slots 0 and 1 are filled, so the
        // truck needs at least two materials.
        listOfOriginalColors = new Color[listOfTruckPaint[selectedTruck].listOfMaterials.Length];
        listOfOriginalColors[0] = listOfTruckPaint[selectedTruck].listOfMaterials[0].color;
        listOfOriginalColors[1] = listOfTruckPaint[selectedTruck].listOfMaterials[1].color;
    }
        
    private void RestoreBackup()
    {
        // Null means either no snapshot was taken or the panel saved or loaded, so the current
        // colors are kept.
        if (listOfOriginalColors == null)
            return;


        listOfTruckPaint[selectedTruck].listOfMaterials[0].color = listOfOriginalColors[0];
        listOfTruckPaint[selectedTruck].listOfMaterials[1].color = listOfOriginalColors[1];
    }

    private void OnSaveCustomization()
    {
        listOfOriginalColors = null;
    }

    private void OnLoadCustomization()
    {
        listOfOriginalColors = null;
        // Reselecting the first material makes the composer show that material's color after the
        // load.
        OnButtonMaterial01Clicked(listOfButtons[0]);
    }
        
    private void UnselectButtons()
    {
        foreach (Button item in listOfButtons)
        {
            item.image.color = Color.white;
        }
    }

    private void InitColorComposer(Color color)
    {
        colorComposerController.Setup(color);
    }

    public void OnButtonMaterial01Clicked(Button sender)
    {
        UnselectButtons();
        sender.image.color = Color.green;

        // The target is set before Setup so the composer starts from this material's current
        // color.
        colorComposerController.targetMaterial = listOfTruckPaint[selectedTruck].listOfMaterials[0];
        InitColorComposer(colorComposerController.targetMaterial.color);
    }

    public void OnButtonMaterial02Clicked(Button sender)
    {
        UnselectButtons();
        sender.image.color = Color.green;

        colorComposerController.targetMaterial = listOfTruckPaint[selectedTruck].listOfMaterials[1];
        InitColorComposer(colorComposerController.targetMaterial.color);
    }

    public void OnButtonSaveClicked()
    {
        // Save and load open the same panel; isSaveMode picks the mode, and every field is set
        // before the panel is activated.
        panelSaveCustomPaint.truckPaint = listOfTruckPaint[selectedTruck];
        panelSaveCustomPaint.selectedTruck = this.selectedTruck;
        panelSaveCustomPaint.isSaveMode = true;
        panelSaveCustomPaint.gameObject.SetActive(true);
    }

    public void OnButtonLoadClicked()
    {
        panelSaveCustomPaint.truckPaint = listOfTruckPaint[selectedTruck];
        panelSaveCustomPaint.selectedTruck = this.selectedTruck;
        panelSaveCustomPaint.isSaveMode = false;
        panelSaveCustomPaint.gameObject.SetActive(true);
    }

    public void OnButtonBackClicked()
    {
        LoadScene.OpenScene(previousScene);
    }

    public void OnButtonFacebookClicked()
    {
    }
}
