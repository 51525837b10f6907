/*
 * On Start it builds listOfWaypoints with one slot per child, following the next links from the
 * child named pathName plus "-w-1", and gives each waypoint its index. In the editor, when
 * selected and showPath is set, it draws a line from each child waypoint to its next.
 */
using UnityEngine;

public class NPCPath : MonoBehaviour
{
    public string pathName;

    public bool loopPath;
    
    public Waypoint[] listOfWaypoints;

    public bool     showPath;
    public Color    color = Color.blue;
    
	// Use this for initialization
	void Start ()
    {
        listOfWaypoints = new Waypoint[this.transform.childCount];

        Waypoint _waypoint = this.transform.FindChild(pathName + "-w-1").GetComponent<Waypoint>();

        listOfWaypoints[0] = _waypoint;

        // The chain must have at least as many links as there are children. The first waypoint's
        // index is left as it was.
        for (int _index = 1; _index < listOfWaypoints.Length; _index++)
        {
            listOfWaypoints[_index] = listOfWaypoints[_index - 1].next;
            listOfWaypoints[_index].index = _index;
        }
    }

    void OnDrawGizmosSelected()
    {
        if (Application.isEditor && !Application.isPlaying && showPath)
        {
            foreach (Transform _transform in this.transform)
            {
                if (_transform.GetComponent<Waypoint>().next != null)
                    Debug.DrawLine(_transform.position, _transform.GetComponent<Waypoint>().next.transform.position,color);
            }
        }
    }
}
