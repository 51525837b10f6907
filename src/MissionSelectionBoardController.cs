/*
 * Stores the chosen mission index in the user profile without checking it, then loads the gameplay
 * scene.
 */
using UnityEngine;

public class MissionSelectionBoardController : MonoBehaviour {

	public void OnButtonSelectMissionClicked(int missionIndex){
		
		UserProfile.GetInstance ().lastMissionIndex = missionIndex;
		LoadScene.OpenScene (Constants.SCENE_GAME_PLAY);
	}
}
