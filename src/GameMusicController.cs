/*
 * Keeps the last-awoken instance in a static field so PlayMusic can start its audio source from
 * anywhere, leaving a track that is already playing untouched.
 */
using UnityEngine;

public class GameMusicController : MonoBehaviour 
{
	private static GameMusicController instance;

	public AudioSource audioSource;

	private void Awake()
    {
        instance = this;
	}

	public static void PlayMusic()
    {
        if (instance.audioSource.isPlaying ==false)
        {
			instance.audioSource.Play ();
		}
	}
}
