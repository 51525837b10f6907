/*
 * Every test starts a game with Play.Game for one truck type and, optionally, a control type. It
 * then moves time forward with EngineHost.RunFrames, RunSeconds or Frame, and fires trigger
 * contacts with EngineHost.Trigger. Input is driven by calling the game's button handlers directly
 * or by setting fields on the shared RCC_CarControllerV3. The asserts read panel visibility,
 * Time.timeScale, AudioListener.volume, PlayerPrefs, the route line and the dashboard texts and
 * needle angles. Mission objects are reached through GameController.Instance and its mission pack,
 * so the helpers below are only valid after Play.Game has run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests
{
    static MissionController Missions() { return GameController.Instance.missionController; }
    /// <summary>
    /// Grip returns the first object that a mission's onMissionStart activates, and Delivery the
    /// first object its onFirstCheckPoint activates. The tests treat these as the mission's first
    /// and second checkpoints.
    /// </summary>
    static GameObject Grip(int mission) { return Missions().missionPack.listOfMissions[mission].onMissionStart.listOfObjectsToActivate[0]; }
    static GameObject Delivery(int mission) { return Missions().missionPack.listOfMissions[mission].onFirstCheckPoint.listOfObjectsToActivate[0]; }
    static Collider TruckCollider() { return GameController.GetVehicle().GetComponent<Collider>(); }

    /// <summary>
    /// Enters the checkpoint's trigger, then drops the speed to zero and runs ten frames so the
    /// checkpoint's per-frame checks see the truck at rest inside it. J13 shows that its stop panel
    /// needs several frames in the trigger before it appears, so a single frame would not be
    /// enough.
    /// </summary>
    static void StopInside(GameObject checkPoint, Collider truck)
    {
        EngineHost.Trigger(checkPoint, truck, true);
        GameController.carControllerV3.speed = 0;
        EngineHost.RunFrames(10);
    }

    [Fact]
    public void J10_GameStartPlacesTheTruckAndAlertsTheFirstOpenJob()
    {
        // The steering-wheel control type must show the wheel and switch RCC steering from the
        // accelerometer to the wheel. The Atego is expected at spawn point 1, in first-person
        // camera, with its internal cabin shown.
        GameController game = Play.Game(VehicleType.atego, Constants.CONTROL_TYPE_STEERING_WHEEL);
        Assert.True(game.steeringWheel.activeSelf);
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering);
        GameObject truck = GameController.GetVehicle();
        Assert.Equal("Atego", truck.name);
        Assert.Equal(game.listOfTruckSpawnPoints[1].position, truck.transform.position);
        Assert.True(game.buttonWorkshop.activeSelf);
        Assert.Equal(VehicleCameraType.first_person, game.vehicleCameraController.cameraType);
        Assert.True(truck.GetComponent<CameraSpecs>().cabinInternal.activeSelf);

        // The current mission is MISSION_1 at 1.5 s of run time and MISSION_2 one second later.
        EngineHost.RunSeconds(1.5f);
        Assert.Equal("MISSION_1", Missions().missionPack.GetCurrentMission().missionId);
        EngineHost.RunSeconds(1);
        Assert.Equal("MISSION_2", Missions().missionPack.GetCurrentMission().missionId);
        bool shown = false;
        // The job alert icon is polled for up to 400 frames and must appear. Half a second after
        // it shows, it must be hidden again.
        for (int i = 0; i < 400 && !shown; i++) { EngineHost.Frame(); shown = Missions().iconJobAlert.activeSelf; }
        Assert.True(shown);
        EngineHost.RunSeconds(0.5f);
        Assert.False(Missions().iconJobAlert.activeSelf);
        // EngineHost.Errors collects errors raised while frames ran, so an empty list means the
        // whole sequence ran without one.
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void GameStart_TiltControlAndNoWorkshopForAccelo()
    {
        // With no control type given, steering falls back to the accelerometer and the wheel stays
        // hidden. Unlike the Atego in J10, the Accelo gets no workshop button.
        GameController game = Play.Game(VehicleType.accelo);
        Assert.False(game.steeringWheel.activeSelf);
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.Equal("Accelo", GameController.GetVehicle().name);
        Assert.False(game.buttonWorkshop.activeSelf);
    }

    [Fact]
    public void J11_JobListPausesAndShowsEachMission()
    {
        GameController game = Play.Game(VehicleType.accelo);
        EngineHost.RunSeconds(2.5f);
        // Grip(0) is switched on by hand so the test can check that opening the job list switches
        // it off again.
        Grip(0).SetActive(true);
        EngineHost.RunFrames(1);
        game.OnButtonGoToJobListClicked();
        MissionController missions = Missions();
        // Opening the job list pauses the game: time scale and listener volume both go to 0.
        // Closing it later restores a time scale of 1.2, not 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.False(Grip(0).activeSelf);
        Assert.True(game.panelJobList.activeSelf);
        Assert.Equal("Accelo", missions.textTruckName.text);
        // The {0:C2} format follows the current culture, so the expected text uses the same
        // formatting as the game and does not depend on a currency symbol. 1000 is the reward for
        // the first mission.
        Assert.Contains(string.Format("{0:C2}", 1000), missions.textJobDescription.text);
        Assert.Same(missions.listOfTruckPreview[0], missions.imageTruckPreview.sprite);
        Assert.True(missions.buttonGetJob.interactable);
        Assert.False(missions.imageJobCompleted.activeSelf);

        // Stepping to the next mission shows truck preview 1 and makes Get Job non-interactable
        // for the Accelo.
        missions.OnButtonNextClicked();
        Assert.Same(missions.listOfTruckPreview[1], missions.imageTruckPreview.sprite);
        Assert.False(missions.buttonGetJob.interactable);
        missions.OnButtonNextClicked();
        Assert.Equal("MISSION_2", missions.missionPack.GetCurrentMission().missionId);
        // The completed badge shows only after the KEY_MISSION_COMPLETED entry for MISSION_1 is
        // written and the list is stepped back to it. This means the list reads that key each time
        // it shows a mission.
        PlayerPrefs.SetInt(Constants.KEY_MISSION_COMPLETED + "MISSION_1", 1);
        missions.OnButtonPreviousClicked();
        missions.OnButtonPreviousClicked();
        Assert.True(missions.imageJobCompleted.activeSelf);

        game.OnButtonCloseJobListClicked();
        Assert.Equal(1.2f, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        Assert.False(game.panelJobList.activeSelf);
        // Closing the job list alone does not restart AlertNewJob; only the resume-job close
        // button schedules it again.
        Assert.False(game.IsInvoking("AlertNewJob"));
        game.OnButtonCloseResumeJobClicked();
        Assert.True(game.IsInvoking("AlertNewJob"));
    }

    [Fact]
    public void J12_GetJobStartsTheMissionAndRoutesToItsCheckpoint()
    {
        GameController game = Play.Game(VehicleType.accelo);
        EngineHost.RunSeconds(2.5f);
        game.OnButtonGoToJobListClicked();
        game.OnButtonGetTheJobClicked();
        EngineHost.RunFrames(1);
        Assert.True(Grip(0).activeSelf);
        Assert.True(GameController.GetVehicle().transform.Find("Cargo").gameObject.activeSelf);
        Assert.Equal("MISSION_1", MissionController.missionId);
        // The precision argument 3 compares to three decimal places, and the HUD shows the same
        // 200 as "Km: 200".
        Assert.Equal(200, RouteCalculator.totalDistance, 3);
        Assert.Equal("Km: 200", game.textTotalDistance.text);
        LineRenderer line = GameObject.Find("LineRenderer").GetComponent<LineRenderer>();
        Assert.Equal(3, line.positionCount);
        // The route line has 3 points on the Minimap layer, and the destination icon sits over the
        // checkpoint's waypoint at a fixed height of -70.
        Assert.Equal(LayerMask.NameToLayer("Minimap"), line.gameObject.layer);
        Vector3 target = Grip(0).GetComponent<CheckPointController>().waypoint.transform.position;
        Assert.Equal(new Vector3(target.x, -70, target.z), GameObject.Find("DestinationMapIcon").transform.position);
    }

    [Fact]
    public void Route_StartsFromTheNearestWaypointThatHasAWayThrough()
    {
        GameController game = Play.Game(VehicleType.accelo);
        Waypoint deadEnd = GameObject.Find("DE").GetComponent<Waypoint>();
        Vector3 truck = GameController.GetVehicle().transform.position;
        // With an empty list the nearest waypoint is the dead end DE, which has no path to W6.
        Assert.Same(deadEnd, RouteCalculator.GetNearestWaypoint(truck, new System.Collections.Generic.List<Waypoint>()));
        Waypoint w6 = GameObject.Find("W6").GetComponent<Waypoint>();
        Assert.Null(RouteCalculator.ShortestPath(deadEnd, w6));
        // CalculateRoute still succeeds: the line starts at W1, the nearest waypoint that does
        // reach W6. Points run from the destination at index 0 back to the start at the last
        // index, all at height -80, for a total of 300.
        game.CalculateRoute(w6);
        LineRenderer line = GameObject.Find("LineRenderer").GetComponent<LineRenderer>();
        Vector3 start = GameObject.Find("W1").transform.position;
        Assert.Equal(new Vector3(start.x, -80, start.z), line.GetPosition(line.positionCount - 1));
        Assert.Equal(new Vector3(w6.transform.position.x, -80, w6.transform.position.z), line.GetPosition(0));
        Assert.Equal(300, RouteCalculator.totalDistance, 3);
    }

    [Fact]
    public void J13_CheckpointsShowStopAndFinishTheJobOnce()
    {
        GameController game = Play.Game(VehicleType.accelo);
        EngineHost.RunSeconds(2.5f);
        game.OnButtonGetTheJobClicked();
        Collider truck = TruckCollider();
        GameController.carControllerV3.speed = 20;
        CheckPointController grip = Grip(0).GetComponent<CheckPointController>();
        // At speed 20 the stop panel is still hidden one frame after entering the trigger and is
        // shown after seven frames. Seven frames after leaving the trigger it is hidden again.
        EngineHost.Trigger(grip.gameObject, truck, true);
        EngineHost.RunFrames(1);
        Assert.False(grip.panelStopHere.activeSelf);
        EngineHost.RunFrames(6);
        Assert.True(grip.panelStopHere.activeSelf);
        EngineHost.Trigger(grip.gameObject, truck, false);
        EngineHost.RunFrames(7);
        Assert.False(grip.panelStopHere.activeSelf);

        StopInside(grip.gameObject, truck);
        Assert.False(Grip(0).activeSelf);
        Assert.True(Delivery(0).activeSelf);
        // Finishing the first checkpoint hands over to Delivery and leaves the balance at its
        // starting 6000.
        Assert.Equal(6000, UserProfile.GetInstance().availableCache);

        StopInside(Delivery(0), truck);
        // Delivery pays the reward: 6000 + 1000 = 7000. The profile is saved as JSON under
        // USER_PROFILE_KEY, and the mission is marked completed with 1.
        Assert.Equal(7000, UserProfile.GetInstance().availableCache);
        Assert.Contains("\"availableCache\":7000", PlayerPrefs.GetString("USER_PROFILE_KEY"));
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.KEY_MISSION_COMPLETED + "MISSION_1"));
        Assert.True(game.panelJobCompleted.activeSelf);
        Assert.False(game.panelHud.activeSelf);
        Assert.Contains(string.Format("{0:C2}", 1000), Missions().textJobCompleted.text);
        Assert.Same(Missions().listOfTruckPreview[0], Missions().imageTruckPreviewCompleted.sprite);
        Assert.False(Delivery(0).activeSelf);
        Assert.Null(GameObject.Find("LineRenderer"));
        Assert.False(GameController.GetVehicle().transform.Find("Cargo").gameObject.activeSelf);

        // A second FinishMission must not pay again, so the balance stays at 7000.
        Missions().FinishMission();
        Assert.Equal(7000, UserProfile.GetInstance().availableCache);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Profit_LessTheWrongTruckPenalty()
    {
        GameController game = Play.Game(VehicleType.axor);
        Missions().missionPack.SetCurrentMission(0);
        game.OnButtonGetTheJobClicked();
        Missions().FirstCheckPoint();
        Missions().FinishMission();
        // The Axor on mission 0 earns 1000 less a 250 penalty, giving 6000 + 750 = 6750. The
        // summary text shows both the 250 and the 750, and the preview is index 3.
        Assert.Equal(6000 + 1000 - 250, UserProfile.GetInstance().availableCache);
        string summary = Missions().textJobCompleted.text;
        Assert.Contains(string.Format("{0:C2}", 250), summary);
        Assert.Contains(string.Format("{0:C2}", 750), summary);
        Assert.Same(Missions().listOfTruckPreview[3], Missions().imageTruckPreviewCompleted.sprite);
    }

    [Fact]
    public void J14_SpeedLimitAlertAndTicket()
    {
        GameController game = Play.Game(VehicleType.accelo);
        // Entering the Speed60 trigger sets the limit to 60, and the HUD shows the limit text.
        EngineHost.Trigger(GameObject.Find("Speed60"), TruckCollider(), true);
        Assert.Equal(60, DashBoard.currentSpeedLimit);
        Assert.Equal("60", Play.Find<Text>("TextCurrentSpeedLimit").text);
        Image alert = Play.Find<Image>("ImageSpeedAlert");

        // At 80 against the limit of 60, the alert image turns red within 4 s, but the alert panel
        // only appears after about 5 s.
        GameController.carControllerV3.speed = 80;
        EngineHost.RunSeconds(4);
        Assert.Equal(Color.red, alert.color);
        Assert.False(game.panelOverSpeedAlert.activeSelf);
        EngineHost.RunSeconds(1.1f);
        Assert.True(game.panelOverSpeedAlert.activeSelf);

        // The ticket pauses the game with time scale 0; closing it restores 1.2 and shows the HUD
        // again.
        game.OnPanelOverSpeedAlertClicked();
        Assert.True(game.panelOverSpeedTicket.activeSelf);
        Assert.False(game.panelOverSpeedAlert.activeSelf);
        Assert.Equal(0, Time.timeScale);
        game.OnButtonClosePanelOverSpeedTicket();
        Assert.Equal(1.2f, Time.timeScale);
        Assert.True(game.panelHud.activeSelf);
    }

    [Fact]
    public void Ticket_CancelledBySlowingDownBeforeFiveSeconds()
    {
        GameController game = Play.Game(VehicleType.accelo);
        // Speeding for 3 s and then slowing to 10 must clear the alert: after 4 more seconds there
        // is no panel and the image is back to white.
        GameController.carControllerV3.speed = 80;
        EngineHost.RunSeconds(3);
        GameController.carControllerV3.speed = 10;
        EngineHost.RunSeconds(4);
        Assert.False(game.panelOverSpeedAlert.activeSelf);
        Assert.Equal(Color.white, Play.Find<Image>("ImageSpeedAlert").color);
    }

    [Fact]
    public void J15_DashboardSpeedGearAndNeedles()
    {
        Play.Game(VehicleType.accelo);
        DashBoard dash = Object.FindObjectOfType<DashBoard>();
        RCC_CarControllerV3 car = GameController.carControllerV3;
        // Reverse shows the speed as a positive 30 and the gear as R. The tacho needle angle is
        // 360 - (1000 / 50 + tachoMeterNeedleAngle) = 340 - tachoMeterNeedleAngle.
        car.speed = -30;
        car.rawEngineRPM = 1000;
        car.direction = -1;
        EngineHost.RunFrames(2);
        Assert.Equal(30, DashBoard.speedoMeterVelo);
        Assert.Equal("R", dash.textGearPosition.text);
        Assert.Equal("30 / Kmh", dash.textSpeedometer.text);
        Assert.Equal(360 - (1000 / 50 + dash.tachoMeterNeedleAngle), dash.tachoMeterNeedle.transform.localEulerAngles.z, 2);
        car.direction = 1;
        // currentGear 2 is shown as "3", so the displayed gear is one above the stored index.
        // NGear overrides the display with N.
        car.currentGear = 2;
        EngineHost.RunFrames(2);
        Assert.Equal("3", dash.textGearPosition.text);
        car.NGear = true;
        EngineHost.RunFrames(2);
        Assert.Equal("N", dash.textGearPosition.text);

        // A speedoMeterFactor of 0 together with a newly assigned needle leads the dashboard to
        // set the factor to 0.5. The needle then sits at 360 - (30 * 0.5 +
        // speedoMeterNeedleAngle).
        dash.speedoMeterFactor = 0;
        dash.speedoMeterNeedle = new GameObject("Needle").AddComponent<Image>();
        EngineHost.RunFrames(2);
        Assert.Equal(0.5f, dash.speedoMeterFactor);
        Assert.Equal(360 - (30 * 0.5f + dash.speedoMeterNeedleAngle), dash.speedoMeterNeedle.transform.localEulerAngles.z, 2);
    }

    [Fact]
    public void J16_CabinDashboardLightsSignalsAndNeedles()
    {
        Play.Game(VehicleType.accelo, Constants.CONTROL_TYPE_STEERING_WHEEL);
        GameObject truck = GameController.GetVehicle();
        DashBoardCabin cabin = truck.GetComponent<DashBoardCabin>();
        RCC_CarControllerV3 car = GameController.carControllerV3;
        Assert.Same(cabin.spriteSteeringWheel, Play.Find<Image>("SteeringWheelController").sprite);
        // In reverse with the brake pressed, both the reverse light and the brake light turn on.
        // At speed 10 the cabin needle reads 360 - 10 = 350.
        car.direction = -1;
        car.brakeInput = 0.5f;
        car.speed = 10;
        EngineHost.RunFrames(2);
        Assert.Equal("R", cabin.textGearPosition.text);
        Assert.True(cabin.reverseLight.activeSelf);
        Assert.True(cabin.brakeLight.activeSelf);
        Assert.Equal(360 - 10f, cabin.speedoMeterNeedle.localEulerAngles.z, 2);
        car.direction = 1;
        car.brakeInput = 0;
        EngineHost.RunFrames(2);
        Assert.False(cabin.reverseLight.activeSelf || cabin.brakeLight.activeSelf);

        // A pointer-down on the left indicator turns the key to 15 degrees, colors its image green
        // and shows the flash. After 0.55 s the image blinks to gray. A second click returns the
        // key to 0, and one second later AnimateDirectionalLight is no longer invoked.
        GameObject.Find("ButtonDirectionalLightLeft").GetComponent<CustomEventTrigger>().OnPointerDown(null);
        Assert.Equal(15, cabin.pivotDirectionalLightKey.localEulerAngles.z, 2);
        Assert.Equal(Color.green, cabin.imageDirectionalLightLeft.color);
        Assert.True(cabin.flashLightLeft.activeSelf);
        EngineHost.RunSeconds(0.55f);
        Assert.Equal(Color.gray, cabin.imageDirectionalLightLeft.color);
        cabin.OnButtonDirectionalLightLeftClicked();
        Assert.Equal(0, cabin.pivotDirectionalLightKey.localEulerAngles.z, 2);
        EngineHost.RunSeconds(1);
        Assert.False(cabin.IsInvoking("AnimateDirectionalLight"));

        GameObject.Find("ButtonDirectionalLightRight").GetComponent<CustomEventTrigger>().OnPointerDown(null);
        // The right indicator turns the key the other way: -15 degrees reads back as 345.
        Assert.Equal(345, cabin.pivotDirectionalLightKey.localEulerAngles.z, 2);
        Assert.Equal(Color.green, cabin.imageDirectionalLightRight.color);

        // Disabling and re-enabling the cabin with alerIsOn set starts the external left light
        // blinking. It is white at 0.55 s and gray half a second later.
        cabin.alerIsOn = true;
        cabin.enabled = false;
        cabin.enabled = true;
        EngineHost.RunSeconds(0.55f);
        Assert.Equal(Color.white, cabin.externalDirectionalLightLeft.color);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(Color.gray, cabin.externalDirectionalLightLeft.color);
    }
}
