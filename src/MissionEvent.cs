/*
 * Holds two lists of scene objects that a Mission switches on and off when this event fires.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionEvent 
{

	public GameObject[] listOfObjectsToActivate;
	public GameObject[] listOfObjectsToDeactivate;
}
