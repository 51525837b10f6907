/*
 * Builds a minimap route line from this object's children, which are looked up by the names "1",
 * "2" and so on. At start, each child i gets a two-point, 20-unit-wide LineRenderer on the Minimap
 * layer, running from itself to child i+1.
 */
using UnityEngine;

public class DrawMissionPath : MonoBehaviour {

    public Material material;

	// Use this for initialization
	void Start () 
    {
	    
        // The loop stops before the last numbered child, which has no successor. A child that
        // already has a LineRenderer is left unchanged.
        for(int i =1; i < transform.childCount;i++)
        {
            GameObject currentWaypoint = transform.FindChild(i.ToString()).gameObject;
            GameObject nextWaypoint = transform.FindChild((i + 1).ToString()).gameObject;

            LineRenderer lr = currentWaypoint.gameObject.GetComponent<LineRenderer>();
            if (lr  == null  )
            {
                lr = currentWaypoint.gameObject.AddComponent<LineRenderer>();
                lr.gameObject.layer = LayerMask.NameToLayer("Minimap");
            
                lr.material = material;
                lr.SetWidth(20, 20);
                lr.SetVertexCount(2);
                lr.SetPosition(0,currentWaypoint.transform.position);
                lr.SetPosition(1, nextWaypoint.transform.position);
            }
            
        }
	}
	
	
}
