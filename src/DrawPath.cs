/*
 * When showPath is set, in the editor while not playing, it rebuilds a list of child transforms
 * named pathName plus a 1-based index and draws lines in color between consecutive entries.
 * FillSequence rebuilds only when the child count differs from lastCount. DrawGizmos resets
 * lastCount to 0 on every editor pass, so each gizmo draw rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawPath : MonoBehaviour {

		public string pathName;

		public int steps = 5;
		public bool loop = true;
		public Color color = Color.white;
		public bool showPath = false;

		[HideInInspector]
		public List<Transform> path = new List<Transform>();

		Vector3[] pathPositions;

		[HideInInspector]
		int lastCount;

        protected virtual void  Awake ()
        {
		
		}

        protected virtual void  OnDrawGizmos ()
        {
			if (showPath == true && Application.isPlaying == false)
            {
				FillSequence ();
				DrawGizmos ();
			}
		}
	
		protected void DrawGizmos ()
        {
		
			if (Application.isEditor && !Application.isPlaying) {
					lastCount = 0;
			}

			// Draw the path as gizmos...
			if (path != null) {
				// The loop stops one short of the end so each line joins entry i to entry i+1, and
				// three entries give two lines.
				for (int i = 0; i < path.Count - 1; i++) {
					Transform from = path [i];
					Transform to = path [i + 1];
					Debug.DrawLine (from.position, to.position, color);  
				}
			}
		}

		protected void  FillSequence ()
        {
				if (lastCount != this.transform.childCount) {
					lastCount = this.transform.childCount;
					path.Clear ();
					for (int i = 0; i < this.transform.childCount; i++) {
						// Children are found by name: pathName "P" with three children gives P1,
						// P2 and P3, and a name that isn't found adds null to the list.
						path.Add (this.transform.FindChild (pathName + (i + 1)));
					}
				}
		}
}
