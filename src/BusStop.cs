/*
 * Shows the stop sign object at start only when this stop is flagged stopHere.
 */
using UnityEngine;

public class BusStop : MonoBehaviour {
	public Waypoint waypointParent;
	public GameObject stopSign;
	public bool stopHere;
	public bool stopDone;
	public string busStopName = "Bus Stop";

	void Start () {
		if(stopSign!=null){
			stopSign.SetActive(stopHere);
		}
	}
}
