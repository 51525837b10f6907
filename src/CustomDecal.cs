/*
 * Serializable set of four decal materials, one per door side plus hood and bumper.
 */
using UnityEngine;

[System.Serializable]
public class CustomDecal {

	public Material decalDoorLeft;
	public Material decalDoorRight;
	public Material decalHood;
	public Material decalBumper;
}
