using UnityEngine;

public class Constants
{
    public const string URL_GOOGLE_PLAY = "https://play.google.com/store/apps/details?id=com.example.trucksimulator";
    public const string URL_APPLE_STORE = "https://itunes.apple.com/us/app/truck-simulator/id0000000000?l=pt&ls=1&mt=8";
    
    public const int LAYER_DEFAULT = 0;
    public const int LAYER_GLOW = 19;

    public const float DEFAULT_TIME_SCALE = 1.2f;

    // Total Truck Count
    public const int TOTAL_TRUCK_NUMBER = 5;

    public const int INITIAL_AVAILABLE_CASH = 6000;

    // Contact Details
    public const string VALVARA_DIESEL_TRUCK_SITE = "http://www.truckdealer.example/produtos/caminhoes/";

    // Consts Content
    public const int TUTORIAL_START_GAME = 1;
    public const string TAG_CHECK_POINT = "CheckPoint";
    public const string SCENE_GAME_PLAY = "GameScene";
    public const string SCENE_TRUCK_STORE = "TruckStore";
    public const string SCENE_WORK_SHOP = "WorkShop";

    public const string TAG_TRUCK = "Truck";
    public const string START_POINT_NAME = "Start";
    public const string END_POINT_NAME = "End";

    public const int CONTROL_TYPE_ACCELEROMETER = 0;
    public const int CONTROL_TYPE_STEERING_WHEEL = 1;

    /// <summary>
    /// A constant constructed in order to represent the value 
    /// of the single key "KEY_CONTROL_TYPE", which makes reference to the 
    /// differentiation of the gamplay controls through the: accelerometer or steering wheel control type.
    /// </summary>
    public const string KEY_CONTROL_TYPE = "KEY_CONTROL_TYPE";

    public const string KEY_MISSION_COMPLETED = "KEY_MISSION_COMPLETED_";

    public const string KEY_SAVE_SLOTS_STATUS = "KEY_SAVE_SLOTS_STATUS";

    public const string KEY_DECAL_STATUS = "KEY_DECAL_STATUS";

    public const string KEY_CUSTOMIZATION_TRUCK = "KEY_CUSTOMIZATION_TRUCK_";
    public const string KEY_SELECTED_DECAL_DOOR = "KEY_SELECTED_DECAL_DOOR_";
    public const string KEY_SELECTED_DECAL_HOOD = "KEY_SELECTED_DECAL_HOOD_";
    public const string KEY_SELECTED_DECAL_BUMPER = "KEY_SELECTED_DECAL_BUMPER_";

    /// <summary>
    /// A dedicated function constructed in order to allow to load a specific 
    /// decal texture based on a given name.
    /// </summary>
    /// <param name="textureName">The name of the resource, used in order to locate the texture on the bundle.</param>
    /// <returns>The loaded texture based on the name given as a parameter.</returns>
    public static Texture LoadDecalTexture(string textureName) {
        Texture texture = Resources.Load<Texture>("Decal/"+textureName);
        return texture;
    }

}
