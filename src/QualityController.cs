/*
 * Applies and persists graphics settings in PlayerPrefs: quality level, shadows and terrain
 * vegetation. On first launch Start sets quality 2 and opens the settings panel, then on every run
 * it restores the saved level, toggles, shadow and vegetation states. Each quality toggle handler
 * applies its fixed level, saves it and recomputes terrain pixel error from the new level. Opening
 * the settings panel pauses time and mutes audio until it is closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityController : MonoBehaviour
{
    const string QUALITY_INITIATED = "QUALITY_INITIATED";
    /// <summary>
    /// The encodings differ: shadows store 1 for on and vegetation stores 0 for on, so a missing
    /// key, read as 0, means shadows off and vegetation on.
    /// </summary>
    const int SHADOW_ON = 1;
    const int SHADOW_OFF = 0;
    const int VEGETATION_ON = 0;
    const int VEGETATION_OFF = 1;
    const string CURRENT_QUALITY_LEVEL = "CURRENT_QUALITY_LEVEL";
    const string SHADOW_STATUS = "SHADOW_STATUS";
    const string VEGETATION_STATUS = "VEGETATION_STATUS";

    public GameObject panelSettings;
    public Toggle[] listOfToggles;
    public Toggle toggleShadow;
    public Toggle toggleVegetation;
    public Light directionalLightShadow;
    public Light directionalLightNoShadow;
    public Terrain[] arrayOfTerrains;

	void Start () {

        foreach (Terrain terrain in arrayOfTerrains) {
            // Applied to every terrain on each Start, whatever the quality level.
            terrain.basemapDistance = 200;
        }

        // GetInt returns 0 for an absent key, which marks the first launch.
        if (PlayerPrefs.GetInt(QUALITY_INITIATED) == 0)
        {
            PlayerPrefs.SetInt(QUALITY_INITIATED, 1);
            QualitySettings.SetQualityLevel(2, false);
            PlayerPrefs.SetInt(CURRENT_QUALITY_LEVEL, 2);
            panelSettings.SetActive(true);
        }

        int currentQualityLevel = PlayerPrefs.GetInt(CURRENT_QUALITY_LEVEL);
        QualitySettings.SetQualityLevel(currentQualityLevel, false);
        if (listOfToggles.Length > 0)
        {
            foreach (Toggle toggle in listOfToggles)
            {
                toggle.isOn = false;
            }
            // Toggles are indexed by quality level, so entry i must be the toggle for level i; all
            // are cleared first so only the matching one stays on.
            listOfToggles[currentQualityLevel].isOn = true;
        }
        SetTerrainPixelError();

        bool shadowStatus = PlayerPrefs.GetInt(SHADOW_STATUS) == SHADOW_ON;
        if (toggleShadow) toggleShadow.isOn = shadowStatus;
        // Calling the handler applies the saved state to the lights and writes it back to
        // PlayerPrefs.
        OnToggleShadowClicked(shadowStatus);

        bool vegetationStatus = PlayerPrefs.GetInt(VEGETATION_STATUS) == VEGETATION_ON;
        if (toggleVegetation) toggleVegetation.isOn = vegetationStatus;
        OnToggleVegetationClicked(vegetationStatus);

        ChangeMaterials();

    }

    void ChangeMaterials()
    {

    }

    void SetTerrainPixelError()
    {
        foreach (Terrain terrain in arrayOfTerrains)
        {
            // Higher quality gives finer terrain: level 0 gives 200, level 2 gives 120, level 5
            // gives 0.
            terrain.heightmapPixelError = 40 * (5 - QualitySettings.GetQualityLevel());
        }
    }

    public void OnToggleFastestClicked(bool value)
    {
        // Acts only when the toggle turns on; a call with false is ignored, so the newly chosen
        // level wins.
        if (value)
        {
            
            QualitySettings.SetQualityLevel(0, false);
            PlayerPrefs.SetInt(CURRENT_QUALITY_LEVEL, 0);
            ChangeMaterials();
            SetTerrainPixelError();
        }
    }

    public void OnToggleFastClicked(bool value)
    {
        if (value)
        {

            QualitySettings.SetQualityLevel(1, false);
            PlayerPrefs.SetInt(CURRENT_QUALITY_LEVEL, 1);
            ChangeMaterials();
            SetTerrainPixelError();
        }
    }

    public void OnToggleSimpleClicked(bool value)
    {
        if (value)
        {
           
            QualitySettings.SetQualityLevel(2, false);
            PlayerPrefs.SetInt(CURRENT_QUALITY_LEVEL, 2);
            ChangeMaterials();
            SetTerrainPixelError();
        }
    }

    public void OnToggleGoodClicked(bool value)
    {
        if (value)
        {
            QualitySettings.SetQualityLevel(3, false);
            PlayerPrefs.SetInt(CURRENT_QUALITY_LEVEL, 3);
            ChangeMaterials();
            SetTerrainPixelError();
        }
    }

    public void OnToggleBeautifulClicked(bool value)
    {
        if (value)
        {
         
            QualitySettings.SetQualityLevel(4, false);
            PlayerPrefs.SetInt(CURRENT_QUALITY_LEVEL, 4);
            ChangeMaterials();
            SetTerrainPixelError();
        }
    }

    public void OnToggleFantasticClicked(bool value)
    {
        if (value)
        {
              
            QualitySettings.SetQualityLevel(5, false);
            PlayerPrefs.SetInt(CURRENT_QUALITY_LEVEL, 5);
            ChangeMaterials();
            SetTerrainPixelError();
        }
    }

    public void OnToggleShadowClicked(bool value)
    {
        // Shadows switch by activating one of two lights, not by changing a shadow mode; with
        // either light unassigned only the preference is saved.
        if (directionalLightShadow != null && directionalLightNoShadow != null)
        {
            directionalLightShadow.gameObject.SetActive(value);
            directionalLightNoShadow.gameObject.SetActive(!value);
        }
        PlayerPrefs.SetInt(SHADOW_STATUS, value ? SHADOW_ON : SHADOW_OFF);
    }

    public void OnToggleVegetationClicked(bool value)
    {        
        foreach (Terrain terrain in arrayOfTerrains)
        {
            terrain.drawTreesAndFoliage = value;
        }
        PlayerPrefs.SetInt(VEGETATION_STATUS, value ?  VEGETATION_ON : VEGETATION_OFF);
    }

    public void OnButtonSettingsClicked()
    {
        panelSettings.SetActive(true);
        // A zero time scale pauses physics and time-based updates while the panel is open.
        Time.timeScale = 0;
        AudioListener.volume = 0;
    }

    public void OnButtonCloseSettingsClicked()
    {
        panelSettings.SetActive(false);
        // Closing restores the game's default scale, not 1, and full volume whatever the volume
        // was before opening.
        Time.timeScale = Constants.DEFAULT_TIME_SCALE;
        AudioListener.volume = 1;
    }
}
