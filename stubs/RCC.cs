// Stand-in for the Realistic Car Controller package: plain holders of the values the scripts read
// (the car physics itself is not simulated) and of the steering settings.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
    public float rawEngineRPM;
    public bool NGear;
    public bool changingGear;
    public int direction = 1;
    public int currentGear;
    public float brakeInput;
}

public class RCC_Settings
{
    static RCC_Settings instance;

    public static RCC_Settings Instance
    {
        get
        {
            if (instance == null)
                instance = new RCC_Settings();
            return instance;
        }
    }

    public bool useSteeringWheelForSteering;
    public bool useAccelerometerForSteering;
}

public class RCC_UISteeringWheelController : MonoBehaviour
{
    // Set by the host: the wheel's input in [-1, 1].
    public float input;

    public float GetSteeringWheelInput()
    {
        return input;
    }
}
