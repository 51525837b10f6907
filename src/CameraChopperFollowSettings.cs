/*
 * Serializable pair of camera-follow fields: a container object and a position variation.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraChopperFollowSettings
{
    public GameObject cameraContainer;
    public Vector3 positionVariation;
}
