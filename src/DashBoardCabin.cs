/*
 * Drives the in-cab dashboard of the player's truck. It finds on-screen controls by name and wires
 * the left and right indicator buttons to a blink routine that reschedules itself. Each physics
 * step it copies speed, engine RPM, gear, brake and reverse state from the RCC_CarControllerV3 on
 * the same object onto the needles, the gear text and the lights. The indicator blink and the
 * alert blink write to the same flash light objects and external materials, so whichever ran last
 * sets their state. OnEnable runs SetupControls before it assigns the button handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class DashBoardCabin : MonoBehaviour {

    public RectTransform pivotDirectionalLightKey;
    public GameObject buttonDirectionalLightLeft;
    public GameObject buttonDirectionalLightRight;
    public Image imageDirectionalLightLeft;
    public Image imageDirectionalLightRight;
    public GameObject brakeLight;
    public GameObject reverseLight;
    public Material materialReverseLight;
    public GameObject flashLightLeft;
    public Material materialDirectionalLightLeft;
    public GameObject flashLightRight;
    public Material materialDirectionalLightRight;

    public Material externalDirectionalLightLeft;
    public Material externalDirectionalLightRight;

    public Image imageSteeringWheel;
    public Sprite spriteSteeringWheel;
    public Image imageDirectionalLightStick;
    public Sprite spriteDirectionalLightStick;

    /// <summary>
    /// Static, so every instance shares it and other scripts can read it without a reference. When
    /// no car controller is found, it keeps the last value written.
    /// </summary>
    public static float speedoMeterVelo = 0f;

    public Transform tachoMeterNeedle;
    public float tachoMeterNeedleAngle = 0f;
    public float maxTachometerNeedleAngle = 0f;
    private float actualtachoMeterNeedleAngle = 0f;

    public Transform speedoMeterNeedle;
    public float speedoMeterNeedleAngle = 0f;
    public float maxSpeedometerAngle = 0f;
    private float actualspeedoMeterNeedleAngle = 0f;
    public float speedoMeterFactor;

    public TextMesh textGearPosition;
    public bool alerIsOn = false;
    public float dashboardLightsDimension=1f;

    private enum DirectionalLightStatus {none,left,right};
    /// <summary>
    /// Only the two button handlers change this. AnimateDirectionalLight reads it on each tick to
    /// decide whether to keep blinking.
    /// </summary>
    private DirectionalLightStatus directionalLightStatus = DirectionalLightStatus.none;
    private RCC_CarControllerV3 carControllerV3;

    public enum Unit
    {
        Kmh,Mph
    }

    void SetupControls()
    {
        // The car controller must be on this same GameObject. If it is absent, FixedUpdate skips
        // all vehicle readings and the needles rest at their offsets.
        carControllerV3 = gameObject.GetComponent<RCC_CarControllerV3>();

        // GameObject.Find returns only active objects, so a control that is hidden at enable time
        // keeps its inspector value.
        if (GameObject.Find("PivotDirectionalLightKey") != null)
        {
           
                pivotDirectionalLightKey = GameObject.Find("PivotDirectionalLightKey").GetComponent<RectTransform>();
        }

        buttonDirectionalLightLeft = GameObject.Find("ButtonDirectionalLightLeft");
        buttonDirectionalLightRight = GameObject.Find("ButtonDirectionalLightRight");

        if (GameObject.Find("ImageDirectionalLightLeft") != null)
        {
            imageDirectionalLightLeft = GameObject.Find("ImageDirectionalLightLeft").GetComponent<Image>();
            // The right image is looked up only when the left one exists, so the two are expected
            // to be present together.
            imageDirectionalLightRight = GameObject.Find("ImageDirectionalLightRight").GetComponent<Image>();
        }

        

        if (GameObject.Find("SteeringWheelController") != null)
        {
            imageSteeringWheel = GameObject.Find("SteeringWheelController").GetComponent<Image>();
        }
        if (GameObject.Find("DirectionalLightStick") != null)
        {
            imageDirectionalLightStick = GameObject.Find("DirectionalLightStick").GetComponent<Image>();
        }


    }

    void OnEnable()
    {
        SetupControls();

        // Both indicators start dark, so the first blink tick, which tests for green, turns them
        // on.
        flashLightLeft.SetActive(false);
        materialDirectionalLightLeft.color = Color.gray;

        flashLightRight.SetActive(false);
        materialDirectionalLightRight.color = Color.gray;

        externalDirectionalLightLeft.color = Color.gray;
        externalDirectionalLightRight.color = Color.gray;



        if (imageSteeringWheel != null)
        {
            imageSteeringWheel.sprite = spriteSteeringWheel;
        }
        if (imageDirectionalLightStick != null)
        {
            imageDirectionalLightStick.sprite = spriteDirectionalLightStick;
        }

        if (buttonDirectionalLightLeft != null)
        {
            buttonDirectionalLightLeft.GetComponent<CustomEventTrigger>().onTouchDown = OnButtonDirectionalLightLeftClicked;
        }

        if (buttonDirectionalLightRight != null)
        {
            buttonDirectionalLightRight.GetComponent<CustomEventTrigger>().onTouchDown = OnButtonDirectionalLightRightClicked;
        }
        // Cancelling first means re-enabling never leaves two repeating alert timers running.
        CancelInvoke("AnimateAlertLight");
        if (alerIsOn)
        {
            // The alert toggles every 0.5 s, starting 0.5 s after enable.
            InvokeRepeating("AnimateAlertLight", 0.5f, 0.5f);
            
        }
        
    }

    void OnDisable()
    {
        CancelInvoke("AnimateAlertLight");
    }

    public void AnimateAlertLight()
    {
        // The right external material's colour is the only state kept. Gray means off, so each
        // call flips both sides together.
        if (externalDirectionalLightRight.color == Color.gray)
        {
            externalDirectionalLightLeft.color = Color.white;
            externalDirectionalLightRight.color = Color.white;

            flashLightLeft.SetActive(true);
            flashLightRight.SetActive(true);
            
        }
        else
        {
            externalDirectionalLightLeft.color = Color.gray;
            externalDirectionalLightRight.color = Color.gray;

            flashLightLeft.SetActive(false);
            flashLightRight.SetActive(false);
        }
    }

    public void AnimateDirectionalLight()
    {
        // Clears any pending tick, so a button press that calls this directly does not start a
        // second chain beside the scheduled one.
        CancelInvoke("AnimateDirectionalLight");
        if (directionalLightStatus == DirectionalLightStatus.left)
        {
            imageDirectionalLightRight.color = Color.gray;
            materialDirectionalLightRight.color = Color.gray;
            externalDirectionalLightRight.color = Color.gray;
            flashLightRight.SetActive(false);
            // The left UI image colour holds the blink phase. Green means lit, so this branch
            // turns the light off; otherwise it turns it on.
            if (imageDirectionalLightLeft.color == Color.green)
            {
                flashLightLeft.SetActive(false);
                imageDirectionalLightLeft.color = Color.gray;
                materialDirectionalLightLeft.color = Color.gray;
                externalDirectionalLightLeft.color = Color.gray;

                
            }
            
            else
            {
                flashLightLeft.SetActive(true);
                imageDirectionalLightLeft.color = Color.green;
                materialDirectionalLightLeft.color = Color.green;
                externalDirectionalLightLeft.color = Color.white;

                
            }
            // Reschedules itself every 0.5 s, which gives a 1 s on/off cycle for as long as the
            // status stays left.
            Invoke("AnimateDirectionalLight", 0.5f);
        }
        else if (directionalLightStatus == DirectionalLightStatus.right)
        {
            
            imageDirectionalLightLeft.color = Color.gray;
            materialDirectionalLightLeft.color = Color.gray;
            externalDirectionalLightLeft.color = Color.gray;

            flashLightLeft.SetActive(false);
            if (imageDirectionalLightRight.color == Color.green)
            {
               

                imageDirectionalLightRight.color = Color.gray;
                materialDirectionalLightRight.color = Color.gray;
                externalDirectionalLightRight.color = Color.gray;
                flashLightRight.SetActive(false);
                
            }
            
            else
            {
                

                imageDirectionalLightRight.color = Color.green;
                materialDirectionalLightRight.color = Color.green;
                externalDirectionalLightRight.color = Color.white;
                flashLightRight.SetActive(true);
            }
            Invoke("AnimateDirectionalLight", 0.5f);
        }
        else
        {
            // Reached on the first tick after a button sets the status to none. Everything is
            // grayed and no further tick is scheduled, so the blink stops up to 0.5 s after the
            // press.
            flashLightLeft.SetActive(false);
            flashLightRight.SetActive(false);
            imageDirectionalLightLeft.color = Color.gray;
            imageDirectionalLightRight.color = Color.gray;
            externalDirectionalLightLeft.color = Color.gray;
            materialDirectionalLightLeft.color = Color.gray;
            materialDirectionalLightRight.color = Color.gray;
            externalDirectionalLightRight.color = Color.gray;

        }
    }

    /// <summary>
    /// Pressing left while off or on right starts the left blink at once. Pressing it again while
    /// on left only sets none and centres the key; the pending tick does the graying.
    /// </summary>
    public void OnButtonDirectionalLightLeftClicked()
    {
        if (directionalLightStatus != DirectionalLightStatus.left)
        {
            directionalLightStatus = DirectionalLightStatus.left;
            if (pivotDirectionalLightKey)
            {
                // Tilts the stalk key 15 degrees on z; the right button uses -15.
                pivotDirectionalLightKey.transform.localEulerAngles = new Vector3(0, 0, 15f);
            }
            AnimateDirectionalLight();
        }
        else
        {
            directionalLightStatus = DirectionalLightStatus.none;
            if (pivotDirectionalLightKey)
            {
                pivotDirectionalLightKey.transform.localEulerAngles = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Mirrors the left handler. Switching straight from left to right works because
    /// AnimateDirectionalLight grays the left side before blinking the right.
    /// </summary>
    public void OnButtonDirectionalLightRightClicked()
    {
        if (directionalLightStatus != DirectionalLightStatus.right)
        {
            directionalLightStatus = DirectionalLightStatus.right;
            if (pivotDirectionalLightKey)
            {
                pivotDirectionalLightKey.transform.localEulerAngles = new Vector3(0, 0, -15f);
            }
            AnimateDirectionalLight();
        }
        else
        {
            directionalLightStatus = DirectionalLightStatus.none;
            if (pivotDirectionalLightKey)
            {
                pivotDirectionalLightKey.transform.localEulerAngles = Vector3.zero;
            }
            
        }
    }

    void UpdateBrakeLight()
    {
    }

    void FixedUpdate()
    {
        float rpmNeedle = 0f;
        if (carControllerV3!=null)
         {
             speedoMeterVelo = carControllerV3.speed;
             rpmNeedle = carControllerV3.rawEngineRPM;
             // Neutral and mid-shift both show N and switch the reverse light off.
             if (!carControllerV3.NGear && !carControllerV3.changingGear)
             {
                 if (carControllerV3.direction==1)
                 {
                     // currentGear is shown one higher, so gear index 0 reads "1".
                     textGearPosition.text = (carControllerV3.currentGear + 1).ToString("0");
                     // The activeSelf check limits the SetActive and material writes to the step
                     // where the state actually changes.
                     if (reverseLight.activeSelf)
                     {
                         reverseLight.SetActive(false);
                         materialReverseLight.color = Color.gray;
                     }
                 }
                 else
                 {
                     textGearPosition.text = "R";
                     if (!reverseLight.activeSelf)
                     {
                         reverseLight.SetActive(true);
                         materialReverseLight.color = Color.white;
                     }
                 }
                 
             }
             else
             {
                 textGearPosition.text = "N";
                 if (reverseLight.activeSelf)
                 {
                     reverseLight.SetActive(false);
                     materialReverseLight.color = Color.gray;
                 }
             }
             // A brake input of 0.1 or more lights the brake light, so input below that leaves it
             // off.
             if (carControllerV3.brakeInput >= 0.1f)
             {
                 brakeLight.SetActive(true);
             }
             else
             {
                 brakeLight.SetActive(false);
             }
             
         }
        // The angle grows by one degree per 50 RPM from the tachoMeterNeedleAngle offset; for
        // example, 3000 RPM with offset 0 gives 60. The check below raises any angle under
        // maxTachometerNeedleAngle up to it, so that field acts as a floor.
        actualtachoMeterNeedleAngle = rpmNeedle / 50f + tachoMeterNeedleAngle;
        if (actualtachoMeterNeedleAngle < maxTachometerNeedleAngle)
        {
            actualtachoMeterNeedleAngle = maxTachometerNeedleAngle;
        }
        // Speed follows the same pattern: with speedoMeterFactor 1.5 and offset 0, a speed of 40
        // gives 60. maxSpeedometerAngle again acts as the lower limit.
        actualspeedoMeterNeedleAngle = speedoMeterVelo * speedoMeterFactor + speedoMeterNeedleAngle;
        if (actualspeedoMeterNeedleAngle < maxSpeedometerAngle)
        {
            actualspeedoMeterNeedleAngle = maxSpeedometerAngle;
        }
        if (tachoMeterNeedle != null)
        {
            
            // Vector3.back is (0,0,-1), so a positive angle becomes a negative z rotation of the
            // needle.
            tachoMeterNeedle.transform.localEulerAngles = Vector3.back * actualtachoMeterNeedleAngle;
        }
        if (speedoMeterNeedle != null)
        {
            speedoMeterNeedle.transform.localEulerAngles = Vector3.back * actualspeedoMeterNeedleAngle;
        }
    }
}
