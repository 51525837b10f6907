/*
 * Updates the dashboard each physics step from the static car controller on GameController:
 * absolute speed, rev needle, gear label and speed alert. Speed goes into a static field that
 * other scripts read, such as the checkpoint stop test. If a speedo needle is assigned it is
 * rotated; otherwise a rounded number with the unit is shown.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class DashBoard : MonoBehaviour {

	public enum SpeedoMeterType { RigidBody, Wheel };
	public enum Unit { Kmh, Mph };
	[HideInInspector] public bool showGUIDashboard = true;

	// DashBoard Lights Settings
	public float dashboardLightsDimension = 1f;

    /// <summary>
    /// Static, so every instance shares it, and it keeps the last reading while no controller
    /// exists.
    /// </summary>
    public static float speedoMeterVelo;
    /// <summary>
    /// Speed threshold above which the alert image turns red.
    /// </summary>
    public static float currentSpeedLimit = 31;
    public Image imageSpeedAlert;

	// Tacho/Rev-Meter Settings
	[HideInInspector] public bool tachoMeterDisabled = false;
	public Image tachoMeterNeedle;
	public float tachoMeterNeedleAngle;
	private float actualtachoMeterNeedleAngle;

	// Speedo/KmH Settings
	[HideInInspector] public bool speedoMeterDisabled = false;
    public Text textSpeedometer;
    public Image speedoMeterNeedle;
	public float speedoMeterNeedleAngle;
	private float actualspeedoMeterNeedleAngle;
	public float speedoMeterFactor;
	public SpeedoMeterType speedoMeterType = SpeedoMeterType.RigidBody;
	public Unit digitalSpeedoUnit = Unit.Kmh;

	// Gear Settings
	public Text textGearPosition;
		
	// Pedal Monitor 
	public Texture2D clutchMonitor;
	public Texture2D throttleMonitor;
	public Texture2D brakeMonitor;

	// General Settings
	public Vector2 pedalsMonitorPosition;
	public Vector2 dashboardLightsPosition;
	public GameObject digitalSpeedoOnBoard;
	public GameObject digitalGearOnBoard;
	public GameObject tachoMeterNeedleOnBoard;
	public GameObject speedoMeterNeedleOnBoard;

	// Current GUI Rects
	private Rect tachoMeterRect;
	private Rect tachoMeterNeedleRect;
	private Rect speedoMeterRect;
	private Rect speedoMeterNeedleRect;
	private Rect instrumentalPanelRect;
	private Rect gearRect;
	private Rect speedoRect;
	private float totalDistance = 0f;

	void FixedUpdate(){
		// Get CarControllerV3
        if (GameController.carControllerV3!=null)
        {
            speedoMeterVelo = Mathf.Abs(GameController.carControllerV3.speed);
            // Needle angle is RPM / 50 plus the base angle; 1500 RPM with base -30 gives 0
            // degrees.
            actualtachoMeterNeedleAngle = (GameController.carControllerV3.rawEngineRPM / 50) + tachoMeterNeedleAngle;

            // Shows N in neutral or mid-shift, R when direction is not 1, and otherwise the
            // zero-based currentGear plus one.
            if ((!GameController.carControllerV3.NGear) && (!GameController.carControllerV3.changingGear))
            {
                if (GameController.carControllerV3.direction == 1)
                {
                    textGearPosition.text = (GameController.carControllerV3.currentGear + 1).ToString("0");
                }
                else
                {
                    textGearPosition.text = "R";
                }
            }
            else
            {
                textGearPosition.text = "N";
            }
            
        }

        // factor setting
        if (speedoMeterFactor < 0.5f) speedoMeterFactor = 0.5f;
        actualspeedoMeterNeedleAngle = (speedoMeterVelo * speedoMeterFactor) + speedoMeterNeedleAngle;

		// Rotation of the revMeterNeedle
		if(tachoMeterNeedle){
			// Multiplying by Vector3.back applies the angle as a negative z rotation.
			tachoMeterNeedle.transform.localEulerAngles = Vector3.back * actualtachoMeterNeedleAngle; 
		}

        // Depending if there is a speedo needle
		if(speedoMeterNeedle){
			speedoMeterNeedle.transform.localEulerAngles = Vector3.back * actualspeedoMeterNeedleAngle; 
		}else{
			// Shows text such as "42 / Kmh", using the enum name as the unit label.
			textSpeedometer.text = Mathf.RoundToInt(speedoMeterVelo) + " / " + digitalSpeedoUnit;
		}

        if (speedoMeterVelo > currentSpeedLimit)
        {
            imageSpeedAlert.color = Color.red;
        }
        else
        {
            imageSpeedAlert.color = Color.white;
        }
	}
}
