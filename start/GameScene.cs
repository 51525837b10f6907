// The GameScene: the driving scene, built as the engine would load it from the scene file.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the driving scene's objects and wires their fields; Register maps it to "GameScene",
    /// so it runs when that scene loads.
    /// </summary>
    static void BuildGameScene()
    {
        // The canvas and HUD start active; the job list and job completed panels start inactive
        // until something switches them on.
        GameObject canvas = Ui<RectTransform>("Canvas", null).gameObject;
        GameObject hud = Ui<RectTransform>("PanelHud", canvas).gameObject;
        GameObject jobList = Ui<Image>("PanelJobList", canvas, false).gameObject;
        GameObject jobCompleted = Ui<Image>("PanelJobCompleted", canvas, false).gameObject;

        // The route graph: the direct children of RouteCalculator are the waypoints.
        RouteCalculator route = Add<RouteCalculator>("RouteCalculator");
        route.material = Mat("RouteLine");
        route.destinationMapIcon = Obj("DestinationMapIcon").transform;
        // Waypoints sit at y 0 on an x/z grid; W2 at z 100 branches: next to W3, left to W4 at x
        // -100 and right to W5 at x 100.
        Waypoint w1 = Wp(route, "W1", 0, 0), w2 = Wp(route, "W2", 0, 100), w3 = Wp(route, "W3", 0, 200);
        Waypoint w4 = Wp(route, "W4", -100, 150), w5 = Wp(route, "W5", 100, 100), w6 = Wp(route, "W6", 0, 300);
        Wp(route, "DE", 5, -20); // nearest the spawn points, but no way through
        // Both W3 and W4 lead on to W6; W5 gets no next here, so the right branch ends there.
        w1.next = w2;
        w2.next = w3; w2.left = w4; w2.right = w5;
        w3.next = w6;
        w4.next = w6;

        // Checkpoints, switched on by the missions.
        GameObject stopHere = Ui<Image>("PanelStopHere", hud, false).gameObject;
        // Each checkpoint sits at its waypoint's position; both delivery checkpoints share W6 but
        // are separate objects.
        GameObject grip1 = CheckPoint("CheckPointGrip1", CheckPointType.Grip, w3, stopHere);
        GameObject delivery1 = CheckPoint("CheckPointDelivery1", CheckPointType.Delivery, w6, stopHere);
        GameObject grip2 = CheckPoint("CheckPointGrip2", CheckPointType.Grip, w4, stopHere);
        GameObject delivery2 = CheckPoint("CheckPointDelivery2", CheckPointType.Delivery, w6, stopHere);

        // Missions.
        MissionController missions = Add<MissionController>("MissionController");
        missions.panelJobList = jobList;
        missions.iconJobAlert = Ui<Image>("IconJobAlert", hud, false).gameObject;
        missions.imageJobCompleted = Ui<Image>("ImageJobCompleted", jobList, false).gameObject;
        missions.buttonGetJob = UiButton("ButtonGetJob", jobList);
        missions.textTruckName = Label("TextTruckName", jobList);
        missions.textJobDescription = Label("TextJobDescription", jobList);
        missions.imageTruckPreview = Ui<Image>("ImageTruckPreview", jobList);
        missions.textJobCompleted = Label("TextJobCompleted", jobCompleted);
        missions.imageTruckPreviewCompleted = Ui<Image>("ImageTruckPreviewCompleted", jobCompleted);
        // One preview sprite per truck name, in the same order as VehicleType from accelo onward.
        missions.listOfTruckPreview = new Sprite[truckNames.Length];
        for (int i = 0; i < truckNames.Length; i++) missions.listOfTruckPreview[i] = new Sprite { name = truckNames[i] };
        // Each mission switches on its grip checkpoint at start, swaps grip for delivery at the
        // first checkpoint and switches delivery off at the last; the truck prefabs' cargo
        // missions use the same ids and penalties.
        missions.missionPack = new MissionsPack
        {
            listOfMissions = new[]
            {
                new Mission { missionId = "MISSION_1", reward = 1000, wrongTruckPenalty = 0.25f, compatibleTruckType = VehicleType.accelo,
                    onMissionStart = Ev(grip1, null), onFirstCheckPoint = Ev(delivery1, grip1), onLastCheckPoint = Ev(null, delivery1) },
                new Mission { missionId = "MISSION_2", reward = 1500, wrongTruckPenalty = 0.3f, compatibleTruckType = VehicleType.atego,
                    onMissionStart = Ev(grip2, null), onFirstCheckPoint = Ev(delivery2, grip2), onLastCheckPoint = Ev(null, delivery2) },
            }
        };

        // Camera and the camera buttons.
        VehicleCameraController vehicleCamera = Add<VehicleCameraController>("VehicleCamera");
        // The camera is a child of the controller object and is tagged MainCamera, so Camera.main
        // finds it.
        vehicleCamera.targetCamera = Add<Camera>("Main Camera", vehicleCamera.gameObject);
        vehicleCamera.targetCamera.tag = "MainCamera";
        vehicleCamera.chopperFollow.cameraContainer = Obj("ChopperCameraContainer");
        // The chopper container sits 60 up and 40 back; the 5-unit variation puts the camera at
        // (0, 65, -40) every frame.
        vehicleCamera.chopperFollow.cameraContainer.transform.position = new Vector3(0, 60, -40);
        vehicleCamera.chopperFollow.positionVariation = new Vector3(0, 5, 0);
        ButtonShowCameras showCameras = UiButton("ButtonShowCameras", hud).gameObject.AddComponent<ButtonShowCameras>();
        showCameras.vehicleCameraController = vehicleCamera;
        showCameras.animationTime = 0.3f;
        showCameras.offset = 60;
        showCameras.setp = 50;
        // Four buttons, one per camera mode; each one knows the camera controller and the
        // show-cameras button, whose list holds their rect transforms in index order.
        showCameras.listOfRectTransform = new RectTransform[4];
        for (int i = 0; i < 4; i++)
        {
            ButtonCamera button = UiButton("ButtonCamera" + i, hud).gameObject.AddComponent<ButtonCamera>();
            button.vehicleCameraController = vehicleCamera;
            button.buttonShowCameras = showCameras;
            showCameras.listOfRectTransform[i] = (RectTransform)button.transform;
        }
        // The map camera object gets its Camera after its controller.
        Add<MapCameraController>("MapCamera").gameObject.AddComponent<Camera>();

        // The game controller.
        GameController game = Add<GameController>("GameController");
        game.panelJobList = jobList;
        game.panelHud = hud;
        game.panelJobCompleted = jobCompleted;
        game.panelOverSpeedTicket = Ui<Image>("PanelOverSpeedTicket", canvas, false).gameObject;
        game.panelOverSpeedAlert = Ui<Image>("PanelOverSpeedAlert", canvas, false).gameObject;
        game.buttonWorkshop = UiButton("ButtonWorkshop", hud).gameObject;
        game.textTotalDistance = Label("TextTotalDistance", hud, "Km: ------");
        game.steeringWheelController = Ui<RCC_UISteeringWheelController>("SteeringWheelController", hud);
        // The steering wheel controller's object also gets an Image, and that same object is
        // passed as steeringWheel.
        game.steeringWheelController.gameObject.AddComponent<Image>();
        game.steeringWheel = game.steeringWheelController.gameObject;
        game.missionController = missions;
        game.vehicleCameraController = vehicleCamera;
        // One spawn point per truck, 10 apart along x at z -20: Accelo at 0, Atego at 10, up to
        // MB1518 at 50.
        game.listOfTruckSpawnPoints = new Transform[truckNames.Length];
        for (int i = 0; i < truckNames.Length; i++)
        {
            game.listOfTruckSpawnPoints[i] = Obj("SpawnPoint" + truckNames[i]).transform;
            game.listOfTruckSpawnPoints[i].position = new Vector3(i * 10, 0, -20);
        }

        // HUD: dashboard, speed limit, and what the truck's cabin dashboard finds by name.
        DashBoard dashBoard = Ui<DashBoard>("DashBoard", hud);
        dashBoard.imageSpeedAlert = Ui<Image>("ImageSpeedAlert", dashBoard.gameObject);
        dashBoard.tachoMeterNeedle = Ui<Image>("TachoMeterNeedle", dashBoard.gameObject);
        dashBoard.textSpeedometer = Label("TextSpeedometer", dashBoard.gameObject);
        dashBoard.textGearPosition = Label("TextGearPosition", dashBoard.gameObject);
        dashBoard.speedoMeterFactor = 1;
        // No field holds these objects, so only their names link them to the code that uses them;
        // renaming one breaks that link.
        Label("TextCurrentSpeedLimit", hud);
        // A speed-limit trigger object with a MeshRenderer; no collider is added here.
        Add<TriggerSpeedLimit>("Speed60").gameObject.AddComponent<MeshRenderer>();
        Ui<RectTransform>("PivotDirectionalLightKey", hud);
        // The turn-signal buttons carry CustomEventTrigger, so a press reaches onTouchDown instead
        // of a Button click.
        Ui<CustomEventTrigger>("ButtonDirectionalLightLeft", hud).gameObject.AddComponent<Image>();
        Ui<CustomEventTrigger>("ButtonDirectionalLightRight", hud).gameObject.AddComponent<Image>();
        Ui<Image>("ImageDirectionalLightLeft", hud);
        Ui<Image>("ImageDirectionalLightRight", hud);
        Ui<Image>("DirectionalLightStick", hud);

        // Quality settings and the world.
        QualityController quality = Add<QualityController>("QualityController");
        quality.panelSettings = Ui<Image>("PanelSettings", canvas, false).gameObject;
        // Six quality toggles, ToggleQuality0 to ToggleQuality5, all under the settings panel,
        // which starts inactive.
        quality.listOfToggles = new Toggle[6];
        for (int i = 0; i < 6; i++) quality.listOfToggles[i] = Ui<Toggle>("ToggleQuality" + i, quality.panelSettings);
        quality.toggleShadow = Ui<Toggle>("ToggleShadow", quality.panelSettings);
        quality.toggleVegetation = Ui<Toggle>("ToggleVegetation", quality.panelSettings);
        // Two directional lights: one with soft shadows, and one whose shadow setting is left at
        // its default.
        quality.directionalLightShadow = Add<Light>("DirectionalLightShadow");
        quality.directionalLightShadow.shadows = LightShadows.Soft;
        quality.directionalLightNoShadow = Add<Light>("DirectionalLightNoShadow");
        quality.arrayOfTerrains = new[] { Add<Terrain>("Terrain") };
        Add<ValvaraDieselTrigger>("ValvaraDieselTrigger");
    }

    /// <summary>
    /// Adds a waypoint as a direct child of the route object; its position is set after parenting,
    /// so (x, 0, z) is in world space.
    /// </summary>
    static Waypoint Wp(RouteCalculator route, string name, float x, float z)
    {
        Waypoint waypoint = Add<Waypoint>(name, route.gameObject);
        waypoint.transform.position = new Vector3(x, 0, z);
        return waypoint;
    }

    /// <summary>
    /// Builds an inactive checkpoint at the waypoint, tagged CheckPoint and with a trigger
    /// BoxCollider; it stays hidden until a mission event switches it on.
    /// </summary>
    static GameObject CheckPoint(string name, CheckPointType type, Waypoint waypoint, GameObject panelStopHere)
    {
        CheckPointController checkPoint = Add<CheckPointController>(name, null, false);
        checkPoint.tag = "CheckPoint";
        checkPoint.transform.position = waypoint.transform.position;
        checkPoint.checkPointType = type;
        checkPoint.waypoint = waypoint;
        checkPoint.panelStopHere = panelStopHere;
        checkPoint.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return checkPoint.gameObject;
    }

    /// <summary>A mission event: the object to switch on and the one to switch off (either may be null).</summary>
    static MissionEvent Ev(GameObject activate, GameObject deactivate)
    {
        // Empty arrays, not null, stand for nothing to switch, so a caller can loop over both
        // lists without a null check.
        return new MissionEvent
        {
            listOfObjectsToActivate = activate != null ? new[] { activate } : new GameObject[0],
            listOfObjectsToDeactivate = deactivate != null ? new[] { deactivate } : new GameObject[0],
        };
    }
}
