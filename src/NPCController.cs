/*
 * Moves an NPC along waypoints. Each frame it moves forward at speed, spins its wheels, takes the
 * next waypoint when within minimalDistance and turns to face its target. Leaving a trigger
 * destroys it and lowers NPCPathController.currentNpcNumber.
 */
using UnityEngine;

public class NPCController : MonoBehaviour
{
    public Transform target;

    public Transform npcPath;

    public float speed = 5;
    public float minimalDistance = 5;
    public float torque;
    public Transform[] listOfWheels;
    
	// Use this for initialization
	void Start ()
    {
	
	}

    public void UpdateTarget()
    {
        // Waypoint names need at least three dash-separated parts with a number third: "road-w-3"
        // leads to "road-w-4". Past npcPath's child count it wraps back to 1.
        string[] _suffixArray = target.name.Split('-');
        
        int _index = int.Parse(_suffixArray[2]) + 1;

        if (_index > npcPath.childCount)
            _index = 1;

        string _npcTarget = _suffixArray[0] + "-" + _suffixArray[1] + "-" + _index;

        target = npcPath.FindChild(_npcTarget);
    }

    // Update is called once per frame
    void Update ()
    {
        this.transform.position += (this.transform.forward * speed * Time.deltaTime);

        foreach(Transform _wheel in listOfWheels)
        {
            // The wheels turn speed times 10 degrees every frame, not scaled by frame time.
            _wheel.transform.localEulerAngles += (Vector3.right * speed * 10);
        }

        if (Vector3.Distance(this.transform.position,target.position) < minimalDistance)
        {
            UpdateTarget();
        }

        this.transform.LookAt(target);
    }

    void    OnTriggerExit(Collider other)
    {
        NPCPathController.currentNpcNumber--;
        Destroy(this.gameObject);
    }
}
