/*
 * Holds path-editing settings and runs in edit mode; Waypoint reads and writes the static
 * debugMode flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PathCreator : MonoBehaviour {
	public bool debugModeOn = true;
	public static bool debugMode = true;

	public bool createWaypoints = false;
	public GameObject prefabWayPoint;

	bool mouseIsDown =false;
	int lastStreetId = 0;

}
