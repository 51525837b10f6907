using UnityEngine;
using UnityEngine.UI;

public class ButtonsParent : MonoBehaviour {

    public Image[] listOfButtonBackground;

    /// <summary>
    /// Resets every listed button background to white, which clears whichever one was highlighted.
    /// </summary>
    public void ClearSelection()
    {
        foreach (Image item in listOfButtonBackground)
	    {
            item.color = Color.white;
	    }
    }
}
