/*
 * Drives the job board and the life cycle of a mission. Setup hides the active checkpoints and
 * fills the message box for the mission the MissionsPack cursor points at; the next and previous
 * buttons move that cursor and refresh the box. StartMission records the mission id statically,
 * fires the mission's start event and notifies the truck's TruckCargoController. FinishMission
 * pays the reward minus any wrong-truck penalty into the user profile, marks the mission completed
 * in PlayerPrefs and asks GameController to show the result panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class MissionController : MonoBehaviour {

	/// <summary>
	/// Static so other scripts can read which mission is running; StartMission sets it.
	/// </summary>
	public static string missionId;
	public GameObject panelJobList;
	public GameObject iconJobAlert;
	public GameObject imageJobCompleted;
	public Button buttonGetJob;
	public Text textTruckName;
	public Text textJobDescription;
	public Text textJobCompleted;
	public Image imageTruckPreview;
	public Image imageTruckPreviewCompleted;
	public Sprite[] listOfTruckPreview;
	public MissionsPack missionPack;

	/// <summary>
	/// StartMission resets this guard so FinishMission pays out only once per started mission.
	/// </summary>
	private bool missionCompleted;

	void Start () {
	
	}

	public void StartAlertAnimation()
    {
		
		// The icon first flips after five seconds and then every half second, until
		// StopAlertAnimation cancels it.
		InvokeRepeating ("PerformAnimation", 5f, 0.5f);
	}

	public void StopAlertAnimation()
    {
		CancelInvoke ("PerformAnimation");
	}

	void PerformAnimation()
    {
		iconJobAlert.SetActive (!iconJobAlert.activeSelf);
	}

	public void Setup()
    {
		// FindGameObjectsWithTag returns only active objects, so this finds and hides the
		// checkpoints currently switched on.
		GameObject[] listOfCheckPoints = GameObject.FindGameObjectsWithTag ("CheckPoint");
		foreach(GameObject go in listOfCheckPoints)
        {
			go.SetActive (false);
		}
		UpdateMessageBox ();
	}

	private bool IsCompatibleToTheTruck(string missionId)
    {

		// With no vehicle spawned, every mission counts as incompatible. A mission is compatible
		// when its id appears in the truck's TruckCargoController mission list, whatever its
		// compatibleTruckType.
		if (GameController.GetVehicle () != null)
        {
			TruckCargoController truckController = GameController.GetVehicle ().GetComponent<TruckCargoController> ();
            for (int i = 0; i < truckController.listOfMissions.Length; i++)
            {
                Mission mission = truckController.listOfMissions [i];
                if (missionId == mission.missionId)
                {
                    return true;
                }
			}
		
		}
        
        return false;
	}

	private void UpdateMessageBox()
    {

		string truckName = UserProfile.GetInstance ().lastSelectedVehicle.ToString ();


        // Title-cases the enum name for display; for example, "accelo" becomes "Accelo".
        textTruckName.text = CultureInfo.CurrentCulture.TextInfo.ToTitleCase (truckName);
		Mission mission = missionPack.GetCurrentMission ();
		// The reward is formatted as currency with two decimals in the current culture; for
		// example, 1500 shows as $1,500.00 under en-US.
		textJobDescription.text = LocalizationManager.GetText(mission.missionId).Replace("#REWARD#", string.Format("{0:C2}", mission.reward));
     

		// listOfTruckPreview must follow this mapping, with accelo, atego, atron, axor, actros and
		// mb1518 at indices 0 to 5. FinishMission uses the same order.
		switch (mission.compatibleTruckType) 
		{
		case VehicleType.accelo:
			imageTruckPreview.sprite = listOfTruckPreview [0];
			break;
		
		case VehicleType.atego:
			imageTruckPreview.sprite = listOfTruckPreview [1];
			break;
		
		case VehicleType.atron:
			imageTruckPreview.sprite = listOfTruckPreview [2];
			break;
		
		case VehicleType.axor:
			imageTruckPreview.sprite = listOfTruckPreview [3];
			break;

		case VehicleType.actros:
			imageTruckPreview.sprite = listOfTruckPreview [4];
			break;

        case VehicleType.mb1518:
            imageTruckPreview.sprite = listOfTruckPreview[5];
            break;
        }

		// The job can be taken only with a truck whose cargo controller lists this mission. The
		// completed badge comes from the flag that FinishMission saves.
		buttonGetJob.interactable = IsCompatibleToTheTruck (mission.missionId);
		imageJobCompleted.SetActive (PlayerPrefs.GetInt("KEY_MISSION_COMPLETED_" + mission.missionId) == 1);

    }

	public void OnButtonNextClicked()
    {

		missionPack.GetNextMission ();
		UpdateMessageBox ();
	}

	public void OnButtonPreviousClicked(){
		
		missionPack.GetPreviousMission ();
		UpdateMessageBox ();
	}

	public void StartMission(){
        missionCompleted = false;
        missionId = missionPack.GetCurrentMission().missionId;
        missionPack.GetCurrentMission().StartMission();
        GameController.GetVehicle().GetComponent<TruckCargoController>().OnStartMission(missionId);
    }

	public void FirstCheckPoint(){

		missionPack.GetCurrentMission ().FirstCheckPoint ();
	}

	public void FinishMission(){
        if (missionCompleted == false)
        {
            missionCompleted = true;

            missionPack.GetCurrentMission().LastCheckPoint();
            Mission mission = missionPack.GetCurrentMission();

            float wrongTruckPenalty = 0;

            // Spawned trucks are named after their type, so lowercasing both sides compares, for
            // example, "MB1518" with mb1518. On a mismatch the penalty is the reward times the
            // truck's factor: a reward of 1000 with factor 0.25 gives a penalty of 250 and a
            // profit of 750.
            if (GameController.GetVehicle().gameObject.name.Trim().ToLower() != mission.compatibleTruckType.ToString().ToLower())
            {
                wrongTruckPenalty = mission.reward * GameController.GetVehicle().GetComponent<TruckCargoController>().GetWrongTruckPenalty(mission.missionId);
            }

            float profit = mission.reward - wrongTruckPenalty;

            string result = LocalizationManager.GetText("JOB_RESUME");
            result = result.Replace("#REWARD#", string.Format("{0:C2}", mission.reward));
            result = result.Replace("#PENALTY#", string.Format("{0:C2}", wrongTruckPenalty));
            result = result.Replace("#PROFIT#", string.Format("{0:C2}", profit));
            textJobCompleted.text = result;

            // The lowercased name is compared with the enum's own lowercase names to pick the
            // preview sprite of the truck actually driven.
            if (GameController.GetVehicle().gameObject.name.Trim().ToLower() == VehicleType.accelo.ToString())
            {
                imageTruckPreviewCompleted.sprite = listOfTruckPreview[0];

            }
            else if (GameController.GetVehicle().gameObject.name.Trim().ToLower() == VehicleType.atego.ToString())
            {
                imageTruckPreviewCompleted.sprite = listOfTruckPreview[1];

            }
            else if (GameController.GetVehicle().gameObject.name.Trim().ToLower() == VehicleType.atron.ToString())
            {
                imageTruckPreviewCompleted.sprite = listOfTruckPreview[2];

            }
            else if (GameController.GetVehicle().gameObject.name.Trim().ToLower() == VehicleType.axor.ToString())
            {
                imageTruckPreviewCompleted.sprite = listOfTruckPreview[3];

            }
            else if (GameController.GetVehicle().gameObject.name.Trim().ToLower() == VehicleType.actros.ToString())
            {
                imageTruckPreviewCompleted.sprite = listOfTruckPreview[4];

            }
            else if (GameController.GetVehicle().gameObject.name.Trim().ToLower() == VehicleType.mb1518.ToString())
            {
                imageTruckPreviewCompleted.sprite = listOfTruckPreview[5];

            }

            // Profit is rounded to a whole number before it is added to the saved balance.
            UserProfile.GetInstance().availableCache += Mathf.RoundToInt(profit);
            UserProfile.Save();

            // AlertNewJob skips missions with this flag, and the job board shows the completed
            // badge for them.
            PlayerPrefs.SetInt("KEY_MISSION_COMPLETED_" + mission.missionId, 1);

            GameController.Instance.ShowPanelJobCompleted();
        }
	}

}
