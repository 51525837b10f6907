/*
 * One node of a directed road graph with up to three outgoing links, used by vehicles and
 * PathFinder. PathFinder sets isInThePath and isDirt. Player hits on off-route nodes count up in a
 * static counter shared by all waypoints, and the third straight miss reroutes.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {

	public static int WRONGWAY_COUNT = 0;

	public MeshRenderer[] listOfMeshRenderes;
	public Waypoint next;
	public Waypoint left;
	public Waypoint right;
	public int index;
	public GameObject busStop;
	public BusStop busStopComponent;
	public Transform arrowNext;
	public Transform arrowLeft;
	public Transform arrowRight;

	public bool isInThePath = false;
	public bool isDirt = false;

	void Start () {
		PathCreator.debugMode=false;
		if(busStop!=null){
			busStopComponent = busStop.GetComponent<BusStop>();
			if(busStopComponent != null){
				busStopComponent.waypointParent = this;
				transform.LookAt(busStopComponent.transform);
			}
		}

		// debugMode was cleared just above, so this condition holds on every Start and the marker
		// renderers are always hidden.
		if(!PathCreator.debugMode || Application.isPlaying){
			foreach (MeshRenderer item in listOfMeshRenderes) {
				item.enabled = false;
			}
		}
	}

	void OnDrawGizmos(){
		Gizmos.color = Color.red;
		Vector3 from = transform.position;
		// Lines and arrows aim 5 units above both ends. After LookAt each arrow keeps only its yaw
		// and roll, so it stays level.
		from.y += 5;
		if(next!=null){
			Vector3 to = next.transform.position;
			to.y +=5;
			arrowNext.gameObject.SetActive(true);
			arrowNext.LookAt(to);
			arrowNext.localEulerAngles = new Vector3(0, arrowNext.localEulerAngles.y,arrowNext.localEulerAngles.z);

			if(PathCreator.debugMode){
				Gizmos.DrawLine(from,to);
			}
		}else{
			arrowNext.gameObject.SetActive(false);
		}

		if(left!=null){
			Vector3 to = left.transform.position;
			to.y +=5;
			arrowLeft.gameObject.SetActive(true);
			arrowLeft.LookAt(to);
			arrowLeft.localEulerAngles = new Vector3(0, arrowLeft.localEulerAngles.y,arrowLeft.localEulerAngles.z);
			if(PathCreator.debugMode){
				Gizmos.DrawLine(from,to);
			}
		}else{
			arrowLeft.gameObject.SetActive(false);
		}

		if(right!=null){
			Vector3 to = right.transform.position;
			to.y +=5;
			arrowRight.gameObject.SetActive(true);
			arrowRight.LookAt(to);
			arrowRight.localEulerAngles = new Vector3(0, arrowRight.localEulerAngles.y,arrowRight.localEulerAngles.z);
			if(PathCreator.debugMode){
				Gizmos.DrawLine(from,to);
			}
		}else{
			arrowRight.gameObject.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player"){
			if(isInThePath){
				WRONGWAY_COUNT = 0;
			}else{
				WRONGWAY_COUNT++;
				// Three off-route hits in a row give counts 1, 2 and 3, and the third reroutes
				// from here to nextWaypoint. Every further miss reroutes again until an on-route
				// hit resets the count.
				if(WRONGWAY_COUNT>2){
					PathFinder.Find(this,PathFinder.nextWaypoint);
				}
			}
		}
	}

}
