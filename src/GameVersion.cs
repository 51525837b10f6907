/*
 * Shows the build version from PlatformConfig in a text label, prefixed with "v ".
 */
using UnityEngine;
using UnityEngine.UI;

public class GameVersion : MonoBehaviour {
	
	public Text textGameVersion;

	void Start () {
		
		textGameVersion.text = "v " + PlatformConfig.bundleCodeVersion;
	}
}
