// Stand-in for the decal system: building the decal mesh is rendering, so a build is only counted.
using UnityEngine;

public class Decal : MonoBehaviour
{
    public Material material;
    public int buildCount;

    public static void BuildDecal(Decal decal)
    {
        decal.buildCount++;
    }
}
