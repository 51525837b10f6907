/*
 * Holds the NPC list and the shared count of live NPCs, which Start resets to zero and
 * NPCController decrements.
 */
using UnityEngine;

public class NPCPathController : MonoBehaviour
{
    public GameObject[] listOfNPCs;
    
    public static int   currentNpcNumber = 0;
    
	// Use this for initialization
	void Start ()
    {
        currentNpcNumber = 0;
    }
}
