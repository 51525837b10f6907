/*
 * Serializable mission data: an id, a reward, the truck type it is meant for, and three
 * MissionEvents that fire at the start, the first checkpoint and the last checkpoint.
 */
using UnityEngine;

[System.Serializable]
public class Mission {

	public string			missionId;
	public int				reward;
	public float			wrongTruckPenalty;
	public VehicleType		compatibleTruckType;
	public MissionEvent		onMissionStart;
	public MissionEvent		onFirstCheckPoint;
	public MissionEvent		onLastCheckPoint;

	/// <summary>
	/// Each of the three methods activates its event's objects before deactivating the others, so
	/// an object listed in both lists ends up inactive.
	/// </summary>
	public void StartMission(){

		foreach(GameObject go in onMissionStart.listOfObjectsToActivate) {

			go.SetActive (true);
		}

		foreach(GameObject go in onMissionStart.listOfObjectsToDeactivate) {

			go.SetActive (false);
		}
	}

	public void FirstCheckPoint(){

		foreach(GameObject go in onFirstCheckPoint.listOfObjectsToActivate) {

			go.SetActive (true);
		}

		foreach(GameObject go in onFirstCheckPoint.listOfObjectsToDeactivate) {

			go.SetActive (false);
		}
	}

	public void LastCheckPoint(){

		foreach(GameObject go in onLastCheckPoint.listOfObjectsToActivate) {

			go.SetActive (true);
		}

		foreach(GameObject go in onLastCheckPoint.listOfObjectsToDeactivate) {

			go.SetActive (false);
		}
	}
}
