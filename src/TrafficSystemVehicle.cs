/*
 * Drives an AI car over the Waypoint graph with wheel colliders. A repeating UpdateCar call
 * applies torque and moves on to a random linked waypoint on arrival. It brakes instead while a
 * red light or a blocking vehicle is set. LateUpdate turns the body toward the current waypoint.
 * TraficLightController and the triggers below set the light and the blocker.
 */
using UnityEngine;
using System;
using System.Timers;

public class TrafficSystemVehicle : MonoBehaviour {
	public Waypoint nextWaypoint;
	public float arrivalDistance;
	public float maxSpeed = 50;
	public float motorTorque = 1;
	public float rotationSpeed = 1;
	public float wheelSpeed = 1;
	public Transform[] listOfWheels;
	public TrafficSystemVehicle crashingVehicle;
	public MeshRenderer mesheRenderer;

	float checkDistanceTime = 0;
	WheelCollider[] listOfWheelColliders;
	Rigidbody localRigidbody;
	TraficLightController traficLightController;
	bool waitingGreenLight = false;

	/// <summary>
	/// Needs children named CenterOfMass and WheelsCollider. Wheel colliders are stored in child
	/// order, and the first one drives wheel spin and the brake check.
	/// </summary>
	void Awake () {
		localRigidbody = gameObject.GetComponent<Rigidbody>();
		localRigidbody.centerOfMass = transform.FindChild("CenterOfMass").localPosition;
		Transform wheelsColliders = transform.FindChild("WheelsCollider");
		listOfWheelColliders = new WheelCollider [wheelsColliders.childCount];
		int i=0;
		foreach (Transform item in wheelsColliders) {
			listOfWheelColliders[i] = item.GetComponent<WheelCollider>();
			i++;
		}
	}

	void Start () {
		// Driving logic runs every physics step, first after 5 seconds; torque and brake keep their
		// last values in between.
		InvokeRepeating ("UpdateCar", 5.0f, Time.fixedDeltaTime);
	}

	public void SetTrafficLight(TraficLightController traficLightController){
		this.traficLightController = traficLightController;
	}

	void ChangeNextWaypoint(){
		// Starts from a random link (0 next, 1 left, 2 right). A missing link moves on to the
		// following one, and 3 wraps back to 0. Example: branch 1 with no left link but a right
		// link takes right.
		int branch = UnityEngine.Random.Range(0,1000)%3;
		bool waypointDone = false;
		while(!waypointDone){
			if(branch==0 && nextWaypoint.next != null){
				nextWaypoint = nextWaypoint.next;
				waypointDone = true;
			}else if(branch==0 && nextWaypoint.next == null){
				branch++;
			}
			
			if(branch == 1 && nextWaypoint.left != null){
				nextWaypoint = nextWaypoint.left;
				waypointDone = true;
			}else if(branch==1 && nextWaypoint.left == null){
				branch++;
			}
			
			if(branch == 2 && nextWaypoint.right != null){
				nextWaypoint = nextWaypoint.right;
				waypointDone = true;
			}else if(branch==2 && nextWaypoint.right == null){
				branch++;
			}
			
			if(branch == 3){
				branch = 0;
			}
		}
	}

	void CheckArrival(){
		if(checkDistanceTime  < 1.0f){
			checkDistanceTime += Time.deltaTime;
		}
		checkDistanceTime = 0;

		if(Vector3.Distance(transform.position, nextWaypoint.transform.position) <= arrivalDistance){
			ChangeNextWaypoint();
		}
	}

	void LateUpdate(){
		// Steering runs only while some camera renders the car; off screen the body keeps its
		// heading.
		if(mesheRenderer.isVisible){
			Quaternion directionRotation = Quaternion.LookRotation(nextWaypoint.transform.position-transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, directionRotation, Time.deltaTime*rotationSpeed);
		}
	}

	void RotateWheels(){
		foreach (WheelCollider item in listOfWheelColliders) {
			item.brakeTorque = 0;
			item.motorTorque = motorTorque;
		}

		localRigidbody.velocity = Vector3.ClampMagnitude(localRigidbody.velocity, maxSpeed);
		foreach (Transform item in listOfWheels) {
			item.Rotate(Time.deltaTime  * listOfWheelColliders[0].rpm,0,0);
		}
	}

	void BrakeCar(){
		// Sets brake torque 30 only when the first wheel is unbraked. Motor torque stays as last
		// set until RotateWheels clears the brakes.
		if(listOfWheelColliders[0].brakeTorque == 0)
		foreach (WheelCollider item in listOfWheelColliders) {
			item.brakeTorque = 30;
		}
	}

	bool IsTrafficLightGreen(){
		if(traficLightController != null){
			// Yellow counts as go, and with no light registered the car may drive.
			return (traficLightController.currentStatus != TraficLightController.TraficLightStatus.red);
		}
		return true;
	}

	void UpdateCar(){
		if(IsTrafficLightGreen() && crashingVehicle == null){
			RotateWheels();
			CheckArrival();
		}else{
			BrakeCar();
		}
	}

	void OnTriggerExit(Collider other) {
		if(other.tag == "NPC"){
			crashingVehicle = null;
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "NPC" || other.tag == "Player"){
			// An NPC or Player collider blocks the car through its parent's vehicle component;
			// only an NPC leaving clears the block.
			crashingVehicle = other.transform.parent.GetComponent<TrafficSystemVehicle>();
		}
	}
}
