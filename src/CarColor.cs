/*
 * Picks the shared material whose index is the second space-separated word of the object's name,
 * so "Car 2" uses element 2.
 */
using UnityEngine;

public class CarColor : MonoBehaviour {
	public Material[] listOfMaterial;
	public int colorIndex = 0;
	public MeshRenderer meshRenderer;

	void Start () {
		string[] nameParts = gameObject.name.Split(' ');
		if(nameParts.Length >= 2){
			meshRenderer.sharedMaterial = listOfMaterial[int.Parse(nameParts[1])];
		}
	}

}
