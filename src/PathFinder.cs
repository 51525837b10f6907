/*
 * Plans the route the player should follow over the Waypoint graph and keeps it in static lists,
 * so Waypoint triggers can call it directly. FillPathWithLinePath seeds the route with a bus line;
 * when the player strays, Find(start, end) rebuilds it from the remaining line plus a depth-first
 * search back to nextWaypoint. Route waypoints get isInThePath, which Waypoint reads. Awake must
 * have run first, because Find starts its coroutine on the stored instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class PathFinder : MonoBehaviour {
	public BusStop firstPoint;
	public BusStop lastPoint;
	public static ArrayList arrayOfPath = new ArrayList();
	public static ArrayList arrayOfBusLinePath = new ArrayList();
	public static Waypoint lastWaypoint;
	public static Waypoint rootPoint;
	public static Waypoint nextWaypoint;

	private static Waypoint[] listOfWaypoints;
	static PathFinder instance;

	void Awake(){
		instance = this;
	}

	/// <summary>
	/// Waypoints are looked up once and cached; later calls only clear the path list and reset both
	/// flags on that cached set.
	/// </summary>
	static void CleanWayPoints(){
		arrayOfPath.Clear();
		if(listOfWaypoints==null){
			listOfWaypoints =  FindObjectsOfType<Waypoint>();
		}
		foreach (Waypoint item in listOfWaypoints) {
			item.isInThePath = false;
			item.isDirt = false;
		}
	}

	static bool IsAtList(Waypoint point){
		int index = arrayOfPath.IndexOf(point);
		return (index != -1);
	}

	public static IEnumerator FindPath(){
		Find(rootPoint,lastWaypoint, true);
		yield return new WaitForSeconds(1);
	}

	public static void FillPathWithLinePath(Waypoint startPoint, Waypoint endPoint, Waypoint[]listOfWaypoints){
		rootPoint = startPoint;
		lastWaypoint = endPoint;
		CleanWayPoints();
		arrayOfBusLinePath.Clear();

		bool start = false;
		// Copies the waypoints from startPoint through endPoint in array order. If startPoint
		// never matches, nothing is added; if endPoint never matches, the copy runs to the end of
		// the array.
		for (int i=0; i<listOfWaypoints.Length; i++) {
			Waypoint item = listOfWaypoints[i];
			if(item == startPoint){
				start = true;
			}
				
			if(start){
				item.isInThePath = true;
				arrayOfBusLinePath.Add(item);

				if(item == endPoint){
					break;
				}
			}
		}
		foreach (Waypoint item in arrayOfBusLinePath) {
			arrayOfPath.Add(item);
		}

		nextWaypoint = startPoint;
	}

	public static void Find(Waypoint startPoint, Waypoint endPoint){
		rootPoint = startPoint;
		if(endPoint == null){
			endPoint = nextWaypoint;
		}
		lastWaypoint = endPoint;

		CleanWayPoints();
		
		bool start = false;
		// Keeps the line waypoints from the first stop flagged stopHere onward, except
		// nextWaypoint, so the search below can still reach it.
		foreach (Waypoint item in arrayOfBusLinePath) {		
			if(item.busStopComponent != null && item.busStopComponent.stopHere){
				start = true;
			}
			
			if(start){
				if(item != nextWaypoint){
					item.isInThePath = true;
					arrayOfPath.Add(item);
				}
			}
		}

		startPoint.isInThePath = true;
		arrayOfPath.Add(startPoint);
		instance.StartCoroutine(FindPath());
	}

	/// <summary>
	/// Depth-first search that tries next, then left, then right. A link is skipped if it is null,
	/// is rootPoint, or is already in arrayOfPath. Each tried link is pushed before recursing and
	/// removed if that branch fails, so on success the list ends with the found route. Example:
	/// A.next is already listed, A.left is C, and C.next is the end; the path gains C and the end,
	/// and A and C are flagged.
	/// </summary>
	public static Waypoint Find(Waypoint startPoint, Waypoint endPoint, bool reset){
		if(startPoint.isDirt){
			return null;
		}
		Waypoint finalPoint = null;

		if(startPoint.next != null && startPoint.next != rootPoint && !IsAtList(startPoint.next)){
			arrayOfPath.Add(startPoint.next);
			if(startPoint.next == endPoint){
				startPoint.isInThePath = true;
				return endPoint;
			}
			finalPoint = Find(startPoint.next, endPoint, false);
			if(finalPoint != null){
				startPoint.isInThePath = true;
				return finalPoint;
			}
			arrayOfPath.Remove(startPoint.next);
		}

		if(startPoint.left != null && startPoint.left != rootPoint && !IsAtList(startPoint.left)){
			arrayOfPath.Add(startPoint.left);
			if(startPoint.left == endPoint){
				startPoint.isInThePath = true;
				return endPoint;
			}
			finalPoint = Find(startPoint.left, endPoint, false);
			if(finalPoint != null){
				startPoint.isInThePath = true;
				return finalPoint;
			}
			arrayOfPath.Remove(startPoint.left);
		}

		if(startPoint.right != null && startPoint.right != rootPoint && !IsAtList(startPoint.right)){
			arrayOfPath.Add(startPoint.right);
			if(startPoint.right == endPoint){
				startPoint.isInThePath = true;
				return endPoint;
			}
			finalPoint = Find(startPoint.right, endPoint, false);
			if(finalPoint != null){
				startPoint.isInThePath = true;
				return finalPoint;
			}
			arrayOfPath.Remove(startPoint.right);
		}
		
		// Dead ends are marked so that reaching them again returns null at once, until
		// CleanWayPoints clears the mark.
		startPoint.isDirt = true;

		return finalPoint;
	}

	void OnGUI(){
	}

	void OnDrawGizmos() {
	}
}
