/*
 * Loads the scene named LoadScene at once when PerformLoad is called, which LoadScene.OpenScene
 * uses as its fade-out callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour
{
	public void		PerformLoad()
	{
		SceneManager.LoadScene("LoadScene");
	}
}
