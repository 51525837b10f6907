/*
 * A MissionEvent that also carries a mission id and a wrong-truck penalty value.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionEventTruck : MissionEvent
{
	public string 			missionId;
	public float 			wrongTruckPenalty;

}
