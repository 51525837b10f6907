/*
 * Loads a city prefab from Resources by name and spawns it at this object's pose when a truck
 * enters, then destroys it and unloads unused assets when the truck leaves, so at most one copy
 * exists at a time.
 */
using UnityEngine;
using System.Collections;

public class CityCreatorController : MonoBehaviour {

	public string prefabName;

	GameObject currentCity;
	bool creatingCity = false;

	void OnTriggerEnter(Collider other)
	{
		if (!creatingCity && 
			currentCity == null && 
			other.tag == "Truck") 
		{
			creatingCity = true;
			StartCoroutine(performCreation());
		}
	}

	IEnumerator performCreation()
	{
		GameObject prefab = (GameObject)Resources.Load(prefabName);
        currentCity = MonoBehaviour.Instantiate(prefab, this.transform.position, this.transform.rotation);
		yield return null;
	}
	
	void OnTriggerExit(Collider other)
	{
		if (currentCity != null && 
		    other.tag == "Truck")
		{
			creatingCity = false;
			Destroy(currentCity);
            currentCity = null;
			Resources.UnloadUnusedAssets();
		}
	}
}
