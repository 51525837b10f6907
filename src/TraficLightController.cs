/*
 * Cycles a traffic light through red, green and yellow with a chain of Invoke calls; each step
 * sets the following state and schedules itself. With traficLightTime at 15, red lasts 15 s, green
 * 13 s and yellow 2 s, a 30 s cycle. NPC vehicles entering the trigger are bound to this light and
 * released when they leave.
 */
using UnityEngine;

public class TraficLightController : MonoBehaviour {

	public enum TraficLightStatus{
		red,
		green,
		yellow
	}
	 
	public float traficLightTime = 15;
	public MeshRenderer[] listOfLights;
	public Material materialRedLight;
	public Material materialYellowLight;
	public Material materialGreenLight;
	public Material materialLightOff;
	[HideInInspector]
	public TraficLightStatus currentStatus;
	public TraficLightStatus nextStatus;

	void Start () {
		Invoke("ChangeLight",0.0f);
	}

	void ChangeLight(){
		if(nextStatus == TraficLightStatus.red){
			currentStatus = TraficLightStatus.red;
			// listOfLights holds red, yellow and green at 0, 1 and 2; each step lights one and
			// switches off the one lit before it.
			listOfLights[0].sharedMaterial = materialRedLight;
			listOfLights[1].sharedMaterial = materialLightOff;
			nextStatus = TraficLightStatus.green;
			Invoke("ChangeLight",traficLightTime);
		}else if(nextStatus == TraficLightStatus.green){
			currentStatus = TraficLightStatus.green;
			listOfLights[0].sharedMaterial = materialLightOff;
			listOfLights[2].sharedMaterial = materialGreenLight;
			nextStatus = TraficLightStatus.yellow;
			Invoke("ChangeLight",traficLightTime-2);
		}else{
			currentStatus = TraficLightStatus.yellow;
			listOfLights[1].sharedMaterial = materialYellowLight;
			listOfLights[2].sharedMaterial = materialLightOff;
			nextStatus = TraficLightStatus.red;
			Invoke("ChangeLight",2);
		}
	}

	void OnTriggerExit(Collider other) {
		if(other.tag == "NPC"){
			other.transform.parent.GetComponent<TrafficSystemVehicle>().SetTrafficLight(null);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "NPC"){
			other.transform.parent.GetComponent<TrafficSystemVehicle>().SetTrafficLight(this);
		}
	}
}
