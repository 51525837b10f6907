/*
 * When an object tagged Truck enters this trigger, shows a banner ad and sends the player to the
 * truck store.
 */
using UnityEngine;

public class ValvaraDieselTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Truck")
		{
			AdController.ShowBanner ();
			LoadScene.OpenScene("TruckStore");
		}
	}
}
