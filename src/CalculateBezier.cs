/*
 * Traces a cubic Bezier curve from start to end, shaped by handle1 and handle2, as cyan debug
 * lines. Each frame Update moves c forward by 0.01, capped at 1, and draws from the previous point
 * q0 to the new point q1.
 */
using UnityEngine;

public class CalculateBezier : MonoBehaviour {

	public float c = 0.0f;
	public Vector3 q0, q1 = new Vector3 ();
	public Transform start, end;
	public Transform handle1, handle2;

	/// <summary>
	/// At t = 0.5 the four weights are 0.125, 0.375, 0.375 and 0.125, so the midpoint is pulled
	/// toward the two handles. At t = 0 the result is p0 and at t = 1 it is p3.
	/// </summary>
	public static Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		float u = 1 - t;
		float tt = t * t;
		float uu = u * u;
		float uuu = uu * u;
		float ttt = tt * t;
		
		Vector3 p = uuu * p0;
		p += 3 * uu * t * p1;
		p += 3 * u * tt * p2;
		p += ttt * p3;
		
		return p;
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	
		if (c < 1.0f) {
			c = Mathf.Min(c + 0.01f, 1.0f);
			q1 = CalculateBezierPoint (c, start.position, handle1.position, handle2.position, end.position);
			Debug.DrawLine (q0, q1, Color.cyan, 1000);
			q0 = q1;
		}
	}
}
