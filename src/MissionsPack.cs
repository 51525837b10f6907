/*
 * Holds a serializable list of missions and a cursor into it that next and previous move one step,
 * clamping at both ends instead of wrapping.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MissionsPack
{

    public Mission[] listOfMissions;
    int indexOfMission;

    public Mission GetNextMission()
    {
        // The cursor starts at 0, so the first call returns the second mission.
        indexOfMission++;
        if (indexOfMission >= this.listOfMissions.Length)
            indexOfMission = this.listOfMissions.Length - 1;
        return this.listOfMissions[indexOfMission];
    }

    public Mission GetPreviousMission()
    {
        indexOfMission--;
        if (indexOfMission < 0) indexOfMission = 0;
        return this.listOfMissions[indexOfMission];
    }

    public Mission GetCurrentMission()
    {
        return this.listOfMissions[indexOfMission];
    }

    public void SetCurrentMission(int indexOfMission)
    {
        this.indexOfMission = indexOfMission;
    }


}
