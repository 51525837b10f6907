/*
 * Holds three Text references for a job's payment, cost and profit.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasMissionCompletedController : MonoBehaviour {

    public Text textJobPayment;
    public Text textJobCost;
    public Text textJobProfit;
}
