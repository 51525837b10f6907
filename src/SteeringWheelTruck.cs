/*
 * Turns a steering wheel model each physics step, from either smoothed accelerometer input or the
 * on-screen wheel controller, depending on the control type read from PlayerPrefs in Start.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;

public class SteeringWheelTruck : MonoBehaviour
{

    public Transform steeringWheel;
    public float steeringSpeed;

    public bool rotatioAxisX;
    public bool rotatioAxisY;
    public bool rotatioAxisZ;
    int controlType;
    RCC_UISteeringWheelController steeringWheelController;

    void Start()
    {
        if (GameController.Instance != null && GameController.Instance.steeringWheelController)
        {
            steeringWheelController = GameController.Instance.steeringWheelController;
            // Without a game controller wheel, controlType keeps its default 0 and wheel input
            // stays 0.
            controlType = PlayerPrefs.GetInt("KEY_CONTROL_TYPE");
        }
    }


    List<float> buffer = new List<float>();
    int bufferSize = 10;
    void FixedUpdate()
    {

        float steer = 0;

        if (controlType == Constants.CONTROL_TYPE_ACCELEROMETER)
        {
            // Moving window of the last ten readings; steer stays 0 until the eleventh step, then
            // is half their average: ten readings of 1 sum to 10, and 10 divided by 20 gives 0.5.
            buffer.Add(CrossPlatformInputManager.GetAxisRaw("Horizontal"));
            if (buffer.Count > bufferSize)
            {
                buffer.RemoveAt(0);
                float sum = 0;
                for (int i = 0; i < buffer.Count; i++)
                {
                    sum += buffer[i];
                }

                steer = sum / (bufferSize * 2);
            }
        }
        else
        {
            if (steeringWheelController != null)
                steer = steeringWheelController.GetSteeringWheelInput();
        }

        // The angle is set, not added, so the wheel tracks the current input, and only the first
        // flagged axis changes. Example: speed 500, steer 0.5, step 0.02 gives -5 degrees.
        Vector3 value = steeringWheel.localEulerAngles;
        if (rotatioAxisX)
        {
            value.x = -(steeringSpeed * steer * Time.deltaTime);
        }
        else if (rotatioAxisY)
        {
            value.y = -(steeringSpeed * steer * Time.deltaTime);
        }
        else if (rotatioAxisZ)
        {
            value.z = -(steeringSpeed * steer * Time.deltaTime);
        }
        steeringWheel.localEulerAngles = value;

    }
}
