/*
 * At Start, copies the three tree rendering distances from this component onto every listed
 * terrain, so all of them share one setting.
 */
using UnityEngine;

public class TerrainVegetationController : MonoBehaviour {
    public int treeDistance;
    public int treeBillboardDistance;
    public int treeCrossFadeLength;
    public Terrain[] listOfTerrains;

    void Start() {
        foreach (Terrain terrain in listOfTerrains) {
            terrain.treeDistance = treeDistance;
            terrain.treeBillboardDistance = treeBillboardDistance;
            terrain.treeCrossFadeLength = treeCrossFadeLength;
        }
    }
}
