/*
 * Hides its renderer and reads the speed limit from its own object name with Speed removed; for
 * example, Speed60 gives 60. Any collider entering the trigger then sets the dashboard limit and
 * the on-screen text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriggerSpeedLimit : MonoBehaviour {
    public int speedLimit;
    public int overSpeedTicketValue;

    public Text textCurrentSpeedLimit;

    void Start() {
        GetComponent<Renderer>().enabled = false;
        speedLimit = int.Parse(this.gameObject.name.Replace("Speed", string.Empty));
        textCurrentSpeedLimit = GameObject.Find("TextCurrentSpeedLimit").GetComponent<Text>();
    }

    void OnTriggerEnter(Collider other) {
        DashBoard.currentSpeedLimit = speedLimit;
        textCurrentSpeedLimit.text = speedLimit.ToString();
    }
}
