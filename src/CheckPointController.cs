/*
 * Checkpoint trigger zone: enabling it computes the route to its waypoint. Once a truck is inside
 * and nearly stopped, it reports the first or the last checkpoint to the truck's cargo controller
 * and the mission controller. Entry and exit reach the stop panel a tenth of a second late through
 * Invoke.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour
{

    public GameObject panelStopHere;
    public CheckPointType checkPointType;
    public Waypoint waypoint;

    bool truckOnActiveArea = false;

    void OnEnable()
    {
        GameController.Instance.CalculateRoute(waypoint);
    }

    void OnDisable()
    {
        if (panelStopHere != null)
        {
            panelStopHere.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Truck")
        {
            Invoke("TruckEnterActiveArea", .1f);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Truck")
        {
            Invoke("TruckExitActiveArea", .1f);
        }
    }

    void TruckEnterActiveArea()
    {
        truckOnActiveArea = true;
        panelStopHere.SetActive(truckOnActiveArea);
    }

    void TruckExitActiveArea()
    {
        truckOnActiveArea = false;
        panelStopHere.SetActive(truckOnActiveArea);
    }

    void FixedUpdate()
    {
        // Speed below 1 counts as stopped, and clearing the flag before reporting makes each entry
        // fire once even if the truck stays still.
        if (DashBoard.speedoMeterVelo < 1 && truckOnActiveArea)
        {
            truckOnActiveArea = false;

            if (checkPointType == CheckPointType.Grip)
            {
                GameController.GetVehicle().GetComponent<TruckCargoController>().OnFirstCheckPoint(MissionController.missionId);
                GameController.Instance.missionController.FirstCheckPoint();
            }
            else
            {
                GameController.GetVehicle().GetComponent<TruckCargoController>().OnLastCheckPoint(MissionController.missionId);
                GameController.Instance.missionController.FinishMission();
            }
        }
    }
}
