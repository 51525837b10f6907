/*
 * Forwards mission events by id. Each call scans listOfMissions and runs the matching step on
 * every mission whose missionId equals the given id, so duplicate ids all run and an unknown id
 * does nothing.
 */
using UnityEngine;

public class TruckCargoController : MonoBehaviour {
    public Mission[] listOfMissions;

    public void OnStartMission(string missionId) {
        foreach (Mission mission in listOfMissions) {
            if (mission.missionId == missionId) {
                mission.StartMission();
            }
        }
    }

    public void OnFirstCheckPoint(string missionId) {
        foreach (Mission mission in listOfMissions) {
            if (mission.missionId == missionId) {
                mission.FirstCheckPoint();
            }
        }
    }

    public void OnLastCheckPoint(string missionId) {
        foreach (Mission mission in listOfMissions) {
            if (mission.missionId == missionId) {
                mission.LastCheckPoint();
            }
        }
    }

    /// <summary>
    /// Returns the penalty of the first matching mission only, and 0 when no mission has that id.
    /// </summary>
    public float GetWrongTruckPenalty(string missionId) {
        foreach (Mission mission in listOfMissions) {
            if (mission.missionId == missionId) {
                return mission.wrongTruckPenalty;
            }
        }

        return 0;
    }
}
