/*
 * On Start, walks parent and every descendant depth-first, parent before its children. For each
 * one with a MeshFilter it writes the name, local scale, world position and Euler angles, one per
 * line, into a text file named after this object; CreateText replaces any earlier file.
 */
using UnityEngine;
using System.IO;

public class SaveToTxt : MonoBehaviour {
	public Transform parent;

	private StreamWriter  streamWriter;
	private ObjectArray   objectArray = new ObjectArray();

	void Start () {
		if(!Directory.Exists("Assets/Scripts/Utils")){
				Directory.CreateDirectory("Assets/Scripts/Utils");
		}
		streamWriter = File.CreateText("Assets/Scripts/Utils/"+gameObject.name+".txt");
		SaveChildren(parent);
		streamWriter.Close();
	}

	void SaveChildren(Transform currentTransform){
		MeshFilter meshFilter = currentTransform.GetComponent<MeshFilter>();
		if(meshFilter!=null){
			streamWriter.WriteLine(currentTransform.name);
			streamWriter.WriteLine(currentTransform.localScale);
			streamWriter.WriteLine(currentTransform.position);
			streamWriter.WriteLine(currentTransform.eulerAngles);
		}
		foreach(Transform child in currentTransform){
		    SaveChildren(child);
		}
	}

}
