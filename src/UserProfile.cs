/*
 * Keeps one shared player profile, stored as JSON under a single PlayerPrefs key. GetInstance
 * loads it on first use. Load builds fresh defaults and then overwrites them with the stored JSON,
 * so any field missing from the saved data keeps its default. Changes are not stored until Save is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class UserProfile {
    private const string USER_PROFILE_KEY = "USER_PROFILE_KEY";

    private static UserProfile userProfile;
	private const int TOTAL_MISSION_COUNT = 6;

    public bool userProfileInitialized;
    public VehicleType lastSelectedVehicle;
    public VehicleType[] listOfUnlockedTrucks;
    public int lastMissionIndex;
    public int availableCache;
    
    private UserProfile() {
        this.listOfUnlockedTrucks = new VehicleType[Constants.TOTAL_TRUCK_NUMBER];

        for (int i = 0; i < Constants.TOTAL_TRUCK_NUMBER; i++) {
            this.listOfUnlockedTrucks[i] = VehicleType.none;
        }

        this.lastSelectedVehicle = VehicleType.none;
    }

    public static void Load() {
        string jsonUserProfile = PlayerPrefs.GetString(USER_PROFILE_KEY);

        userProfile = new UserProfile();
        JsonUtility.FromJsonOverwrite(jsonUserProfile, userProfile);

        // A profile whose saved data lacks the flag receives 6000 starting cash and has the flag
        // set; both are kept only after Save runs.
        if(!userProfile.userProfileInitialized) {
            userProfile.userProfileInitialized = true;
            userProfile.availableCache = 6000;
        }

        if (userProfile.lastSelectedVehicle == VehicleType.none) {
            userProfile.lastSelectedVehicle = VehicleType.accelo;
        }
    }

    public static void Save() {
        string jsonUserProfile = JsonUtility.ToJson(userProfile);

        PlayerPrefs.SetString(USER_PROFILE_KEY, jsonUserProfile);
    }

    public static UserProfile GetInstance() {
        if (userProfile == null) {
            UserProfile.Load();
        }

        return userProfile;
    }

    /// <summary>
    /// Wraps to 1 rather than 0, so 5 becomes 6 and then 1, and mission 0 is never revisited. It
    /// acts on the shared instance returned by GetInstance.
    /// </summary>
    public void IncrementMissionIndex() {
        GetInstance().lastMissionIndex++;

        if (GetInstance().lastMissionIndex == TOTAL_MISSION_COUNT) {
            GetInstance().lastMissionIndex = 1;
        }
    }
}
