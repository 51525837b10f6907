/*
 * Fades a full-screen Image to black or to clear, on an object that persists across scene loads
 * and serves as a static singleton. Execute sets the action and Update eases the colour each
 * frame. On finishing it snaps the colour, goes idle and calls the callback once. Execute does
 * nothing before Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour {

	public delegate void OnExecutionFinished();

	public enum Action{
		idle,
		fadeIn,
		fadeOut
	}

	Action action;
	public float fadeSpeed = 1.5f;
	public Image imageFader;
	public OnExecutionFinished onExecutionFinished;

	static ScreenFader instance;
	
	void Awake(){
		DontDestroyOnLoad(this.gameObject);
		instance = this;
	}

	public static void Execute(Action action, OnExecutionFinished onExecutionFinished){
		if(instance!=null){
			instance.action = action;
			instance.onExecutionFinished = onExecutionFinished;
		}
	}

	public static void Execute(Action action){
		if(instance!=null){
			instance.action = action;
			instance.onExecutionFinished = null;
		}
	}
	
	void Update () {
		if (action == Action.fadeIn) {
			FadeIn ();	
		} else if(action == Action.fadeOut){
			FadeOut();
		}
	}
	
	void FadeToClear () {
		imageFader.color = Color.Lerp (imageFader.color, Color.clear, fadeSpeed * Time.deltaTime);
	}
	
	void FadeToBlack () {
		imageFader.color = Color.Lerp (imageFader.color, Color.black, fadeSpeed * Time.deltaTime);
	}
	
	void FadeIn () {
		FadeToClear (); 
		// Lerp closes only part of the gap each frame (1.5 × 0.02 = 3%), so the alpha never
		// reaches 0 exactly and this threshold ends the fade.
		if (imageFader.color.a <= 0.05f) {
			imageFader.color = Color.clear;
			imageFader.enabled = false;  
			action = Action.idle;

			if(onExecutionFinished!=null){
				onExecutionFinished();
			}
		}
	}
	
	void FadeOut () {
		imageFader.enabled = true;
		FadeToBlack ();
		if (imageFader.color.a >= 0.95f) {
			imageFader.color = Color.black;  
			action = Action.idle;

			if(onExecutionFinished!=null){
				onExecutionFinished();
			}
		}
	}

}
