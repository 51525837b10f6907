/*
 * Runs two opposing signal heads on a fixed cycle. Start sets the state to red and schedules
 * UpdateStatus immediately and then every 16 seconds. Each call flips between red and green,
 * lights one head green and the other red, and switches the two groups of collider objects to
 * match. It also schedules the yellow phase for the head that just turned green. Each head shows
 * green for 12 seconds, yellow for 4 and red for 16, giving a 32-second cycle.
 */
using UnityEngine;

public class TrafficLightGroupController : MonoBehaviour {
    /// <summary>
    /// Describes head 1: red means head 1 is red and head 2 is green. Start overwrites any value
    /// set in the inspector.
    /// </summary>
    public LightStatus lightStatus;

    /// <summary>
    /// Time between state flips, which is also how long each head spends red, or green plus yellow.
    /// </summary>
    private const int TRAFFIC_LIGHT_INTERVAL = 16;
    /// <summary>
    /// Delay after a flip before the green head turns yellow. It must stay below the interval, or
    /// the yellow phase would land in that head's next red phase and overwrite it.
    /// </summary>
    private const int TRAFFIC_LIGHT_YELLOW_INTERVAL = 12;

    public MeshRenderer[] listOfMeshRendererRed1;
    public MeshRenderer[] listOfMeshRendererYellow1;
    public MeshRenderer[] listOfMeshRendererGreen1;

    public MeshRenderer[] listOfMeshRendererRed2;
    public MeshRenderer[] listOfMeshRendererYellow2;
    public MeshRenderer[] listOfMeshRendererGreen2;

    /// <summary>
    /// For each head, these objects are enabled while that head is red and disabled while it is
    /// green.
    /// </summary>
    public GameObject[] listOfBoxCollidet1;
    public GameObject[] listOfBoxCollidet2;

    public Material materialOff;
    public Material materialGreenOn;
    public Material materialYellowOn;
    public Material materialRedOn;
    public Material materialGreenWalkOn;
    public Material materialRedWalkOn;

    void Start() {
        lightStatus = LightStatus.red;

        // The zero delay runs the first flip at once, so play begins with head 1 green rather than
        // red.
        InvokeRepeating("UpdateStatus", 0f, TRAFFIC_LIGHT_INTERVAL);
    }

    /// <summary>
    /// Yellow phase for head 1. Lamps whose object name contains Walk are skipped, so the
    /// pedestrian lamps keep their state from the last flip while the vehicle green and red lamps
    /// go dark.
    /// </summary>
    void UpdateYellowLight1() {
        foreach (MeshRenderer meshRendererGreen in listOfMeshRendererGreen1) {
            if (!meshRendererGreen.gameObject.name.Contains("Walk")) {
                meshRendererGreen.sharedMaterial = materialOff;
            }
        }

        foreach (MeshRenderer meshRendererYellow in listOfMeshRendererYellow1) {
            meshRendererYellow.sharedMaterial = materialYellowOn;
        }

        foreach (MeshRenderer meshRendererRed in listOfMeshRendererRed1) {
            if (!meshRendererRed.gameObject.name.Contains("Walk")) {
                meshRendererRed.sharedMaterial = materialOff;
            }
        }
    }

    /// <summary>
    /// The same yellow phase for head 2, scheduled from the red branch of UpdateStatus.
    /// </summary>
    void UpdateYellowLight2() {
        foreach (MeshRenderer meshRendererGreen in listOfMeshRendererGreen2) {
            if (!meshRendererGreen.gameObject.name.Contains("Walk")) {
                meshRendererGreen.sharedMaterial = materialOff;
            }
        }

        foreach (MeshRenderer meshRendererYellow in listOfMeshRendererYellow2) {
            meshRendererYellow.sharedMaterial = materialYellowOn;
        }

        foreach (MeshRenderer meshRendererRed in listOfMeshRendererRed2) {
            if (!meshRendererRed.gameObject.name.Contains("Walk")) {
                meshRendererRed.sharedMaterial = materialOff;
            }
        }
    }

    void UpdateStatus() {
        // Only red and green flip; any other status value leaves the state and every lamp
        // unchanged on this call.
        if (lightStatus == LightStatus.red) {
            lightStatus = LightStatus.green;
        } else if (lightStatus == LightStatus.green) {
            lightStatus = LightStatus.red;
        }

        if (lightStatus == LightStatus.red) {
            // Acende o vermelho do semáforo 1
            foreach (MeshRenderer meshRendererRed in listOfMeshRendererRed1) {
                // Matching Walk in the object name picks the pedestrian material of the same
                // colour.
                if (meshRendererRed.gameObject.name.Contains("Walk")) {
                    meshRendererRed.sharedMaterial = materialRedWalkOn;
                } else {
                    meshRendererRed.sharedMaterial = materialRedOn;
                }
            }

            // Ativa o colisor das faixas de pedestre do semáforo 1
            foreach (GameObject boxCollider in listOfBoxCollidet1) {
                boxCollider.SetActive(true);
            }

            // Apaga o restante das luzes do semáforo 1
            foreach (MeshRenderer meshRendererYellow in listOfMeshRendererYellow1) {
                meshRendererYellow.sharedMaterial = materialOff;
            }

            // No Walk check here, so the pedestrian green also goes dark when the head turns red.
            foreach (MeshRenderer meshRendererGreen in listOfMeshRendererGreen1) {
                meshRendererGreen.sharedMaterial = materialOff;
            }

            // Acende o verde do semáforo 2
            foreach (MeshRenderer meshRendererGreen in listOfMeshRendererGreen2) {
                if (meshRendererGreen.gameObject.name.Contains("Walk")) {
                    meshRendererGreen.sharedMaterial = materialGreenWalkOn;
                } else {
                    meshRendererGreen.sharedMaterial = materialGreenOn;
                }
            }

            // Desativa o colisor das faixas de pedestre do semáforo 2
            foreach (GameObject boxCollider in listOfBoxCollidet2) {
                boxCollider.SetActive(false);
            }

            // Apaga o restante das luzes do semáforo 2
            foreach (MeshRenderer meshRendererYellow in listOfMeshRendererYellow2) {
                meshRendererYellow.sharedMaterial = materialOff;
            }

            foreach (MeshRenderer meshRendererRed in listOfMeshRendererRed2) {
                meshRendererRed.sharedMaterial = materialOff;
            }

            // Head 2 has just turned green, so its yellow is due 12 seconds later, 4 seconds
            // before the next flip at 16.
            Invoke("UpdateYellowLight2", TRAFFIC_LIGHT_YELLOW_INTERVAL);

        } else if (lightStatus == LightStatus.green) {
            // Acende o verde do semáforo 1
            foreach (MeshRenderer meshRendererGreen in listOfMeshRendererGreen1) {
                if (meshRendererGreen.gameObject.name.Contains("Walk")) {
                    meshRendererGreen.sharedMaterial = materialGreenWalkOn;
                } else {
                    meshRendererGreen.sharedMaterial = materialGreenOn;
                }
            }

            // Desativa o colisor das faixas de pedestre do semáforo 1
            foreach (GameObject boxCollider in listOfBoxCollidet1) {
                boxCollider.SetActive(false);
            }

            // Apaga o restante das luzes do semáforo 1
            foreach (MeshRenderer meshRendererYellow in listOfMeshRendererYellow1) {
                meshRendererYellow.sharedMaterial = materialOff;
            }

            foreach (MeshRenderer meshRendererRed in listOfMeshRendererRed1) {
                meshRendererRed.sharedMaterial = materialOff;
            }

            // Acende o vermelho do semáforo 2
            foreach (MeshRenderer meshRendererRed in listOfMeshRendererRed2) {
                if (meshRendererRed.gameObject.name.Contains("Walk")) {
                    meshRendererRed.sharedMaterial = materialRedWalkOn;
                } else {
                    meshRendererRed.sharedMaterial = materialRedOn;
                }
            }

            // Apaga o restante das luzes do semáforo 2
            foreach (MeshRenderer meshRendererYellow in listOfMeshRendererYellow2) {
                meshRendererYellow.sharedMaterial = materialOff;
            }

            foreach (MeshRenderer meshRendererGreen in listOfMeshRendererGreen2) {
                meshRendererGreen.sharedMaterial = materialOff;
            }

            // Ativa o colisor das faixas de pedestre do semáforo 2
            foreach (GameObject boxCollider in listOfBoxCollidet2) {
                boxCollider.SetActive(true);
            }

            // Mirrors the red branch: head 1 is now green, so its yellow is scheduled.
            Invoke("UpdateYellowLight1", TRAFFIC_LIGHT_YELLOW_INTERVAL);
        }
    }
}
