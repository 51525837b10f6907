/*
 * Runs the gameplay scene. At start it sets the steering input from saved preferences, spawns the
 * truck chosen in the user profile at its matching spawn point, points the camera at it and
 * schedules the first job alert. Its public handlers switch between the HUD, job list,
 * job-completed and speeding panels, and they pause time and sound while a full-screen panel is
 * open. Each physics step it compares DashBoard's speed with the current limit and raises a
 * speeding alert after five seconds over it. CalculateRoute finds a route from the truck to a
 * target waypoint for RouteCalculator to draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Set in Awake so other scripts can reach the scene's controller. A later instance replaces an
	/// earlier one.
	/// </summary>
	public static GameController Instance;

	public Waypoint currentWaypoint;

	public Text textTotalDistance;
	public Transform[] listOfTruckSpawnPoints;

	public GameObject buttonWorkshop;
	public GameObject panelJobList;
	public GameObject panelHud;
	public GameObject panelJobCompleted;
	public GameObject panelOverSpeedTicket;
	public GameObject panelOverSpeedAlert;
	public GameObject steeringWheel;

	public RCC_UISteeringWheelController steeringWheelController;
	public MissionController missionController; 
	public VehicleCameraController vehicleCameraController;

	/// <summary>
	/// Static, so GetVehicle works without an instance. It stays null until Start has spawned the
	/// truck.
	/// </summary>
	public static RCC_CarControllerV3 carControllerV3;
	private GameObject selectedVehicle;


	private void Awake(){

		Instance = this;
	}

	private void Start ()
    {
            // This one saved choice sets steering-wheel and accelerometer steering as opposites.
            steeringWheel.SetActive(PlayerPrefs.GetInt("KEY_CONTROL_TYPE") == Constants.CONTROL_TYPE_STEERING_WHEEL);
            RCC_Settings.Instance.useSteeringWheelForSteering = steeringWheel.activeSelf;
            RCC_Settings.Instance.useAccelerometerForSteering = !steeringWheel.activeSelf;

            AudioListener.pause = false;
            AudioListener.volume = 1;

            Invoke("AlertNewJob", 2f);
            ScreenFader.Execute (ScreenFader.Action.fadeIn);

            AdController.HideBanner ();

            // Must run before the camera setup and the controller lookup below, because both use
            // selectedVehicle.
            InstantiateVehicle ();

            vehicleCameraController.SetupCamera (selectedVehicle.transform, VehicleCameraType.first_person);
        carControllerV3 = selectedVehicle.GetComponent<RCC_CarControllerV3>();
    }

    public static GameObject GetVehicle(){

		// Unity's overloaded comparison treats a destroyed controller as null, so a vehicle from
		// an unloaded scene is not returned.
		if (carControllerV3 != null) {

			return carControllerV3.gameObject;
		
		}
		return null;
	}

	private void InstantiateVehicle ()
    {
		string prefabPath = string.Empty;
		string truckName = string.Empty;

		VehicleType type = UserProfile.GetInstance().lastSelectedVehicle;
		// Saved values outside the range are clamped to the first and last types before they
		// choose the prefab and the spawn point index.
		if ((int)type < 0) {

			type = VehicleType.accelo;
		
		} else if ((int)type > 5) {

			type = VehicleType.mb1518;
		}

		switch(type)
        {
		case VehicleType.accelo:
			prefabPath="Trucks/Accelo";
			truckName = "Accelo";
			break;
		
		case VehicleType.atego:
			prefabPath="Trucks/Atego";
			truckName = "Atego";
			break;

		case VehicleType.actros:
			prefabPath="Trucks/Actros";
			truckName = "Actros";
			break;
		
		case VehicleType.axor:
			prefabPath="Trucks/Axor";
			truckName = "Axor";
			break;
		
		case VehicleType.atron:
			prefabPath="Trucks/Atron";
			truckName = "Atron";
			break;

		case VehicleType.mb1518:
			prefabPath="Trucks/MB1518";
			truckName = "MB1518";
			break;
		}

        GameObject prefab = Resources.Load<GameObject> (prefabPath);
		
		// The enum's integer value indexes the spawn points, so listOfTruckSpawnPoints needs an
		// entry for each value from 0 to 5.
		int index = (int) type;
		GameObject truckObject = Instantiate (prefab, listOfTruckSpawnPoints [index].position, listOfTruckSpawnPoints [index].rotation);
		truckObject.name = truckName;
		selectedVehicle = truckObject;

		// The workshop button is hidden for these three trucks and shown for the others.
		if (type == VehicleType.accelo 
			|| type == VehicleType.actros 
			|| type == VehicleType.atron) {

			buttonWorkshop.SetActive (false);
		
		} else {

			buttonWorkshop.SetActive (true);
		}
	}
	public void OnButtonGoToStoreClicked(){
		
        AdController.ShowBanner();
		LoadScene.OpenScene ("TruckStore");
	}

	public void OnButtonGoToJobListClicked()
    {

		ShowPanelJobList ();
	}

	private void ShowPanelJobList ()
    {
		// A time scale of 0 freezes physics and pending Invoke timers, including the speeding
		// ticket countdown, while the list is open.
		Time.timeScale = 0;
		AudioListener.volume = 0;

		panelJobList.SetActive (true);
		panelHud.SetActive (false);
		panelJobCompleted.SetActive (false);

		missionController.Setup ();
		missionController.StopAlertAnimation ();
	}

	public void OnButtonCloseJobListClicked()
    {

		Time.timeScale = Constants.DEFAULT_TIME_SCALE;
		AudioListener.volume = 1;

		panelJobList.SetActive (false);
		panelHud.SetActive (true);
		panelJobCompleted.SetActive (false);
	}

	public void OnButtonCloseResumeJobClicked()
    {

		Time.timeScale = Constants.DEFAULT_TIME_SCALE;
		AudioListener.volume = 1;

		panelJobList.SetActive (false);
		panelHud.SetActive (true);
		panelJobCompleted.SetActive (false);

		// Unlike the plain close, this also schedules the job alert again, two seconds of game
		// time later.
		Invoke("AlertNewJob", 2f);
	}

	public void AlertNewJob()
    {
    // Picks the first mission that matches the last selected truck and is not marked completed. If
    // none qualifies, the current mission stays as it was, and the alert animation starts either
    // way.
    for (int i = 0; i < missionController.missionPack.listOfMissions.Length; i++)
        {
            Mission mission = missionController.missionPack.listOfMissions[i];
            if (mission.compatibleTruckType == UserProfile.GetInstance().lastSelectedVehicle &&
                PlayerPrefs.GetInt ("KEY_MISSION_COMPLETED_" + mission.missionId) == 0)
            {
            missionController.missionPack.SetCurrentMission(i);
                break;

            }
        }
        missionController.StartAlertAnimation ();
    }

	public void OnButtonGetTheJobClicked()
    {
		
		Time.timeScale = Constants.DEFAULT_TIME_SCALE;
		AudioListener.volume = 1;
		panelJobList.SetActive (false);
		panelHud.SetActive (true);
		panelJobCompleted.SetActive (false);
		missionController.iconJobAlert.SetActive (false);
		missionController.StartMission ();
	}

	public void ShowPanelJobCompleted()
    {

		panelJobList.SetActive (false);
		panelHud.SetActive (false);
		panelJobCompleted.SetActive (true);
		RouteCalculator.HidePath ();
	}

	private void FixedUpdate()
    {
		OverspeedMonitor ();
	}

	private void UpdateTraveledDistance(){

		// A distance of zero or less shows dashes in place of a number.
		if (RouteCalculator.totalDistance > 0) {

			textTotalDistance.text = "Km: " + RouteCalculator.totalDistance;
		} else {

			textTotalDistance.text = "Km: ------";
		}
	}

	private void OverspeedMonitor(){
		// Going over the limit schedules one ticket five seconds ahead, and the IsInvoking check
		// stops each step from restarting that countdown. Dropping below the limit cancels it,
		// while a speed exactly at the limit does neither.
		if (DashBoard.speedoMeterVelo > DashBoard.currentSpeedLimit) {

			if (IsInvoking ("GiveOverSpeedTicket") == false)
				Invoke ("GiveOverSpeedTicket", 5.0f);

		} else if (DashBoard.speedoMeterVelo < DashBoard.currentSpeedLimit) {
			if (IsInvoking ("GiveOverSpeedTicket"))
				CancelInvoke ("GiveOverSpeedTicket");
		}
	}

	private void GiveOverSpeedTicket()
    {
		ShowOverSpeedFineAlert ();
	}

	public void ShowOverSpeedFineAlert()
    {
		panelOverSpeedAlert.SetActive (true);
	}

	public void OnPanelOverSpeedAlertClicked()
    {
		// Opening the ticket pauses the game; OnButtonClosePanelOverSpeedTicket restores the
		// default time scale.
		Time.timeScale = 0;
		AudioListener.volume = 0;

		panelHud.SetActive (false);
		panelOverSpeedTicket.SetActive (true);
		panelOverSpeedAlert.SetActive (false);
	}

	public void OnButtonClosePanelOverSpeedTicket()
    {
		Time.timeScale = Constants.DEFAULT_TIME_SCALE;
		AudioListener.volume = 1;

		panelHud.SetActive (true);
		panelOverSpeedTicket.SetActive (false);
	}

	public void CalculateRoute(Waypoint waypointEnd)
    {
		currentWaypoint = waypointEnd;
		List<Waypoint> excludedWaypoints = new List<Waypoint> ();

		List<Waypoint> route = null;
		// Each start waypoint that yields no route is excluded, so the next pass tries the next
		// nearest one.
		while (route == null) {

			Waypoint nearestWaypoint = RouteCalculator.GetNearestWaypoint (GetVehicle ().transform.position, excludedWaypoints);
			route = RouteCalculator.ShortestPath (nearestWaypoint, currentWaypoint);
			if (route == null) {
				excludedWaypoints.Add (nearestWaypoint);
			}
		}

		RouteCalculator.DrawPath (route);
		UpdateTraveledDistance ();
	}

	public void OnButtonWorkshopClicked(){
		
		WorkshopController.previousScene = LoadScene.GetCurrentScene ();
		LoadScene.OpenScene ("WorkShop");
	}
}
