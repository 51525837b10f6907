/*
 * Switches scenes in two stages through an intermediate scene named LoadScene. OpenScene stores
 * the target name in PlayerPrefs, creates a Loader object and fades out, after which the Loader
 * opens the loading scene. There, Start fades in and loads the stored scene asynchronously with
 * activation held back, showing progress as a percentage. Once progress passes 0.87 it fades out,
 * and only then lets the new scene activate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadScene : MonoBehaviour
{

	public Text		textPercent;
	
	private AsyncOperation async;
	private bool	activatingScene;
    
	public static void		OpenScene(string sceneName)
	{

        Time.timeScale = Constants.DEFAULT_TIME_SCALE;
        PlayerPrefs.SetString("NEXT_SCENE_NAME",sceneName);
        
		GameObject go = new GameObject("Loader");
		Loader loader = go.AddComponent<Loader>();
		
		ScreenFader.Execute(ScreenFader.Action.fadeOut,loader.PerformLoad);
	}
    
	void Start()
	{
		ScreenFader.Execute(ScreenFader.Action.fadeIn,OnFadeInFinished);
	}
    
	public void OnFadeInFinished()
	{
		StartCoroutine(Load());
	}
    
	IEnumerator Load()
	{
		async = SceneManager.LoadSceneAsync(PlayerPrefs.GetString("NEXT_SCENE_NAME"));
		// With activation disabled, progress stops at 0.9, so the 0.87 check in Update is reached
		// before the scene switches.
		async.allowSceneActivation = false;
		yield return async;
	}

	void Update()
	{
		if(async != null)
		{
			textPercent.text = Mathf.RoundToInt((async.progress * 100)) + "%";
			if(async.progress > 0.87f && !activatingScene)
			{
				// The flag stops the fade-out from starting again on later frames.
				activatingScene = true;
				ScreenFader.Execute(ScreenFader.Action.fadeOut,OnFadeOutFinished);
			}
		}
	}
    
	public void OnFadeOutFinished()
	{
		activatingScene = false;
		async.allowSceneActivation = true;
	}	
    
	public static string GetCurrentScene()
	{
		return SceneManager.GetActiveScene().name;
	}
}
