/*
 * Drives the game scene through the test harness and checks cameras, steering, quality settings,
 * vegetation, city triggers and mission selection. Each test first resets global state through
 * Play or Fresh. It then moves the engine forward by frames or seconds with EngineHost and asserts
 * on what changed. Play.Game runs Splash for one frame so the managers wake, stores the control
 * type and the chosen truck, and then loads GameScene, so every game test starts from the same
 * store state. Engine state is global, so the tests depend on the harness running them one at a
 * time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class GameSceneTests
{
    [Fact]
    public void J17_CameraButtonsSlideAndSwitchTheCameraType()
    {
        GameController game = Play.Game();
        VehicleCameraController cameras = game.vehicleCameraController;
        Transform truck = GameController.GetVehicle().transform;
        Transform view = cameras.targetCamera.transform;
        // One frame is run so the camera has been placed on the truck's CameraSeat before the
        // default position and its 60-degree field of view are checked.
        EngineHost.RunFrames(1);
        Assert.Equal(truck.Find("CameraSeat").position, view.position);
        Assert.Equal(60, cameras.targetCamera.fieldOfView);

        ButtonShowCameras show = Play.Find<ButtonShowCameras>("ButtonShowCameras");
        show.OnButtonShowCamerasClicked();
        // Half a second lets the buttons slide out. The button at index 2 is expected at x = 60 +
        // 50 * 2 = 160, so the buttons sit 50 apart from an offset of 60. Index 0 is green and
        // index 1 is white.
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(new Vector2(60 + 50 * 2, 0), show.listOfRectTransform[2].anchoredPosition);
        Assert.Equal(Color.green, show.listOfRectTransform[0].GetComponent<Image>().color);
        Assert.Equal(Color.white, show.listOfRectTransform[1].GetComponent<Image>().color);

        // Clicking the button at index 3 with argument 3 both selects chopper_follow and collapses
        // the list, so after half a second index 2 is back at (50, -50).
        show.listOfRectTransform[3].GetComponent<ButtonCamera>().OnButtonCameraClicked(3);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(new Vector2(50, -50), show.listOfRectTransform[2].anchoredPosition);
        Assert.Equal(VehicleCameraType.chopper_follow, cameras.cameraType);
        // The chopper view is a fixed world position. It shows the external cabin, hides the
        // internal one and narrows the field of view to 45.
        Assert.Equal(new Vector3(0, 65, -40), view.position);
        Assert.True(truck.GetComponent<CameraSpecs>().cabinExternal.activeSelf);
        Assert.False(truck.GetComponent<CameraSpecs>().cabinInternal.activeSelf);
        Assert.Equal(45, cameras.targetCamera.fieldOfView);
        // Errors is expected to be empty, so no error may be reported anywhere in the sequence.
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CameraPlacement_FollowBehindAndOrbitWithinBounds()
    {
        GameController game = Play.Game();
        VehicleCameraController cameras = game.vehicleCameraController;
        Transform truck = GameController.GetVehicle().transform;
        // Turning the truck 90 degrees points its forward along +x, so "behind" differs from the
        // truck position on x rather than z, and an axis mix-up in the follow code would fail
        // here.
        truck.rotation = Quaternion.Euler(0, 90, 0);
        cameras.SetupCamera(VehicleCameraType.smooth_follow, null);
        // Five seconds let the smoothed follow settle. The camera must then be distance behind
        // along forward and height above the truck, each to one decimal place.
        EngineHost.RunSeconds(5);
        Vector3 behind = truck.position - truck.forward * cameras.smoothFollow.distance;
        Vector3 view = cameras.targetCamera.transform.position;
        Assert.Equal(behind.x, view.x, 1);
        Assert.Equal(behind.z, view.z, 1);
        Assert.Equal(truck.position.y + cameras.smoothFollow.height, view.y, 1);

        cameras.SetupCamera(VehicleCameraType.orbit, null);
        // minDistance is changed after SetupCamera and must already apply on the next frame, where
        // the camera is exactly 20 from the truck to two decimals and above it.
        cameras.orbit.minDistance = 20;
        EngineHost.RunFrames(1);
        view = cameras.targetCamera.transform.position;
        Assert.Equal(20, Vector3.Distance(view, truck.position), 2);
        Assert.True(view.y > truck.position.y);
    }

    [Fact]
    public void MapCamera_HoldsAboveTheTruckTurningWithItsHeadingOnly()
    {
        Play.Game();
        Transform truck = GameController.GetVehicle().transform;
        truck.position = new Vector3(12, 3, 40);
        // Pitch and roll are set on purpose: the map camera must copy x and z at a fixed height of
        // 400 and follow only the yaw, so the quaternion's x and z stay 0, while a 90-degree yaw
        // gives y = sin(45°) ≈ 0.707, above 0.5.
        truck.rotation = Quaternion.Euler(20, 90, 10);
        EngineHost.RunFrames(2);
        Transform map = GameObject.Find("MapCamera").transform;
        Assert.Equal(new Vector3(12, 400, 40), map.position);
        Assert.Equal(0, map.rotation.x);
        Assert.Equal(0, map.rotation.z);
        Assert.True(map.rotation.y > 0.5f);
    }

    [Fact]
    public void J18_SteeringWheelFollowsTiltOrTheOnScreenWheel()
    {
        Play.Game(VehicleType.accelo, Constants.CONTROL_TYPE_ACCELEROMETER);
        Transform wheel = GameController.GetVehicle().GetComponent<SteeringWheelTruck>().steeringWheel;
        CrossPlatformInputManager.SetAxisRaw("Horizontal", 1);
        // With the axis held at 1, the wheel still reads 0 after five frames. Only after ten more
        // is it expected at 360 - 100 * 0.5 * 0.02 = 359, a turn of -1 degree wrapped into 0–360.
        EngineHost.RunFrames(5);
        Assert.Equal(0, wheel.localEulerAngles.z, 2);
        EngineHost.RunFrames(10);
        Assert.Equal(360 - 100 * 0.5f * 0.02f, wheel.localEulerAngles.z, 2);
        // The axis is returned to 0 so that tilt does not drive the on-screen wheel case that
        // follows.
        CrossPlatformInputManager.SetAxisRaw("Horizontal", 0);

        GameController game = Play.Game(VehicleType.accelo, Constants.CONTROL_TYPE_STEERING_WHEEL);
        wheel = GameController.GetVehicle().GetComponent<SteeringWheelTruck>().steeringWheel;
        // On-screen input of -1 turns the wheel the other way, and after two frames it is expected
        // at 100 * 0.02 = 2 degrees.
        game.steeringWheelController.input = -1;
        EngineHost.RunFrames(2);
        Assert.Equal(100 * 0.02f, wheel.localEulerAngles.z, 2);
    }

    [Fact]
    public void J19_QualityFirstRunTogglesAndSettingsPanel()
    {
        Play.Game();
        QualityController quality = Object.FindObjectOfType<QualityController>();
        Terrain terrain = quality.arrayOfTerrains[0];
        // A first run opens the settings panel and applies quality level 2 with the third toggle
        // on, a terrain pixel error of 120 and the shadowed light off.
        Assert.True(quality.panelSettings.activeSelf);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.True(quality.listOfToggles[2].isOn);
        Assert.False(quality.listOfToggles[3].isOn);
        Assert.Equal(120, terrain.heightmapPixelError);
        Assert.False(quality.directionalLightShadow.gameObject.activeSelf);

        // Fantastic drops the terrain pixel error to 0. The shadow toggle swaps which of the two
        // directional lights is active, instead of changing a single light.
        quality.OnToggleFantasticClicked(true);
        Assert.Equal(0, terrain.heightmapPixelError);
        quality.OnToggleShadowClicked(true);
        Assert.True(quality.directionalLightShadow.gameObject.activeSelf);
        Assert.False(quality.directionalLightNoShadow.gameObject.activeSelf);
        quality.OnToggleVegetationClicked(false);
        Assert.False(terrain.drawTreesAndFoliage);
        // Opening settings pauses time. Closing resumes at 1.2 rather than 1, which is the running
        // time scale the game uses.
        quality.OnButtonSettingsClicked();
        Assert.Equal(0, Time.timeScale);
        quality.OnButtonCloseSettingsClicked();
        Assert.Equal(1.2f, Time.timeScale);
        Assert.False(quality.panelSettings.activeSelf);

        // The scene is reloaded without Fresh.Start, so the stored choices survive: the panel
        // stays closed, Fantastic comes back as level 5, and shadow and vegetation keep their last
        // values.
        EngineHost.LoadScene("GameScene");
        EngineHost.RunFrames(1);
        quality = Object.FindObjectOfType<QualityController>();
        Assert.False(quality.panelSettings.activeSelf);
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.True(quality.toggleShadow.isOn);
        Assert.False(quality.toggleVegetation.isOn);
        Assert.False(quality.arrayOfTerrains[0].drawTreesAndFoliage);
    }

    [Fact]
    public void TerrainVegetationAndShadowButton()
    {
        // A minimal scene is built instead of a level, holding only the vegetation controller, two
        // terrains and a light with its ShadowController.
        Fresh.Start();
        TerrainVegetationController vegetation = null;
        Light light = null;
        EngineHost.Build(() =>
        {
            vegetation = new GameObject("Vegetation").AddComponent<TerrainVegetationController>();
            vegetation.treeDistance = 300;
            vegetation.treeBillboardDistance = 80;
            vegetation.treeCrossFadeLength = 20;
            vegetation.listOfTerrains = new[] { new GameObject("T1").AddComponent<Terrain>(), new GameObject("T2").AddComponent<Terrain>() };
            light = new GameObject("Sun").AddComponent<Light>();
            light.gameObject.AddComponent<ShadowController>().directionalLight = light;
        });
        // After one frame the tree settings must be copied into every terrain, so the checks look
        // at both index 0 and index 1.
        EngineHost.RunFrames(1);
        Assert.Equal(300, vegetation.listOfTerrains[1].treeDistance);
        Assert.Equal(80, vegetation.listOfTerrains[1].treeBillboardDistance);
        Assert.Equal(20, vegetation.listOfTerrains[0].treeCrossFadeLength);
        // With "Click" as the pressed GUI button for a frame, the first frame turns hard shadows
        // on and the second turns them off, so the button toggles.
        GUI.pressedButton = "Click";
        EngineHost.RunFrames(1);
        Assert.Equal(LightShadows.Hard, light.shadows);
        GUI.pressedButton = "Click";
        EngineHost.RunFrames(1);
        Assert.Equal(LightShadows.None, light.shadows);
    }

    [Fact]
    public void J20_CityLoadsOnEnterAndTheDealerTriggerOpensTheStore()
    {
        Play.Game();
        EngineHost.RegisterPrefab("Cities/Test", () => new GameObject("City"));
        CityCreatorController city = new GameObject("CityTrigger").AddComponent<CityCreatorController>();
        city.prefabName = "Cities/Test";
        city.transform.position = new Vector3(5, 0, 5);
        Collider truck = GameController.GetVehicle().GetComponent<Collider>();
        Collider other = new GameObject("Car").AddComponent<BoxCollider>();
        // A collider other than the truck's must not spawn the city.
        EngineHost.Trigger(city.gameObject, other, true);
        Assert.Null(GameObject.Find("City(Clone)"));
        // Entering twice still leaves a single clone, placed at the trigger's position, so a
        // second enter while the city exists does not instantiate again.
        EngineHost.Trigger(city.gameObject, truck, true);
        EngineHost.Trigger(city.gameObject, truck, true);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "City(Clone)");
        Assert.Equal(new Vector3(5, 0, 5), GameObject.Find("City(Clone)").transform.position);
        // Leaving the trigger removes the clone, and a frame is run because Unity destroys objects
        // at the end of a frame.
        EngineHost.Trigger(city.gameObject, truck, false);
        EngineHost.RunFrames(1);
        Assert.Null(GameObject.Find("City(Clone)"));

        // The dealer trigger shows the banner and stores TruckStore under NEXT_SCENE_NAME, the key
        // the load scene reads to choose its target.
        EngineHost.Trigger(GameObject.Find("ValvaraDieselTrigger"), truck, true);
        Assert.True(GameObject.Find("AdController").GetComponent<GoogleAds>().bannerVisible);
        Assert.Equal("TruckStore", PlayerPrefs.GetString("NEXT_SCENE_NAME"));
    }

    [Fact]
    public void J21_MissionBoardOpensTheGameSceneAndTheIndexWraps()
    {
        Play.Scene("Splash");
        // Selecting mission 3 records the index at once, but the switch to SCENE_GAME_PLAY is only
        // checked after six seconds.
        new GameObject("Board").AddComponent<MissionSelectionBoardController>().OnButtonSelectMissionClicked(3);
        Assert.Equal(3, UserProfile.GetInstance().lastMissionIndex);
        EngineHost.RunSeconds(6);
        Assert.Equal(Constants.SCENE_GAME_PLAY, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The index goes from 4 to 5 and then wraps from 5 to 1, so the range is 1 to 5.
        UserProfile.GetInstance().lastMissionIndex = 4;
        UserProfile.GetInstance().IncrementMissionIndex();
        Assert.Equal(5, UserProfile.GetInstance().lastMissionIndex);
        UserProfile.GetInstance().IncrementMissionIndex();
        Assert.Equal(1, UserProfile.GetInstance().lastMissionIndex);
    }
}
