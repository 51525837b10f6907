/*
 * Calls AdController.ShowBanner, keeps the screen awake, then opens the TruckStore scene after two
 * seconds.
 */
using UnityEngine;

public class SplashController : MonoBehaviour {

	public bool resetPlayerPrefs = false;

	void Start () {
		AdController.ShowBanner();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Invoke("GotoMainMenu",2);
	}

	private void GotoMainMenu(){
		LoadScene.OpenScene("TruckStore");
	}
}
