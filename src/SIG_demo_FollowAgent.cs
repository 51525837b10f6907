/*
 * Each frame, turns the attached camera's transform to face the agent transform.
 */
using UnityEngine;

public class SIG_demo_FollowAgent : MonoBehaviour
{
	public Transform agent;
	
	private void Update()
	{
		GetComponent<Camera>().transform.LookAt(agent);
	}
}
