using UnityEngine;

public class NPCPath : MonoBehaviour
{
    public string pathName;

    public bool loopPath;
    
    public WayPoint[] listOfWaypoints;

    public bool     showPath;
    public Color    color = Color.blue;
    
	// Use this for initialization
	void Start ()
    {
        listOfWaypoints = new WayPoint[this.transform.childCount];

        WayPoint _waypoint = this.transform.FindChild(pathName + "-w-1").GetComponent<WayPoint>();

        listOfWaypoints[0] = _waypoint;

        for (int _index = 1; _index < listOfWaypoints.Length; _index++)
        {
            listOfWaypoints[_index] = listOfWaypoints[_index - 1].nextWayPoint;
            listOfWaypoints[_index].index = _index;
        }
    }

    void OnDrawGizmosSelected()
    {
        if (Application.isEditor && !Application.isPlaying && showPath)
        {
            foreach (Transform _transform in this.transform)
            {
                Debug.DrawLine(_transform.position, _transform.GetComponent<WayPoint>().nextWayPoint.transform.position,color);
            }
        }
    }
}
