// The truck prefabs (Resources "Trucks/<name>"), built as the engine would load them from the prefab files.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Registers one prefab per truck under Trucks/&lt;name&gt;; the index is cast to VehicleType,
    /// so truckNames must follow the enum order starting at accelo.
    /// </summary>
    static void RegisterTrucks()
    {
        for (int i = 0; i < truckNames.Length; i++)
        {
            // Declared inside the loop so each lambda captures its own name and type, not the
            // shared loop counter.
            string name = truckNames[i];
            VehicleType type = (VehicleType)i;
            EngineHost.RegisterPrefab("Trucks/" + name, () => BuildTruck(name, type));
        }
    }

    static GameObject BuildTruck(string name, VehicleType type)
    {
        // Each call builds a new truck root tagged Truck, with a car controller, a Rigidbody and a
        // BoxCollider.
        GameObject truck = Obj(name);
        truck.tag = "Truck";
        truck.AddComponent<RCC_CarControllerV3>();
        truck.AddComponent<Rigidbody>();
        truck.AddComponent<BoxCollider>();

        // Cargo: shown while a mission this truck carries runs.
        GameObject cargo = Obj("Cargo", truck, false);
        // Axor carries both missions, Accelo only MISSION_1 and Atego only MISSION_2; Atron,
        // Actros and MB1518 get an empty array.
        bool carries1 = type == VehicleType.accelo || type == VehicleType.axor;
        bool carries2 = type == VehicleType.atego || type == VehicleType.axor;
        List<Mission> missions = new List<Mission>();
        if (carries1) missions.Add(TruckMission("MISSION_1", 0.25f, cargo));
        if (carries2) missions.Add(TruckMission("MISSION_2", 0.3f, cargo));
        truck.AddComponent<TruckCargoController>().listOfMissions = missions.ToArray();

        // Cameras.
        CameraSpecs specs = truck.AddComponent<CameraSpecs>();
        specs.cabinExternal = Obj("CabinExternal", truck);
        // The inside cabin starts inactive; the camera controller switches it on only in first
        // person.
        specs.cabinInternal = Obj("CabinInternal", truck, false);
        Transform seat = Obj("CameraSeat", truck).transform;
        seat.localPosition = new Vector3(0, 2.5f, 1.5f);
        // Four camera entries in VehicleCameraType order, all aimed at the seat; field of view
        // drops by 5 per index: 60, 55, 50, 45.
        specs.listOfCamerasInfo = new CameraInfo[4];
        for (int i = 0; i < 4; i++)
            specs.listOfCamerasInfo[i] = new CameraInfo { cameraType = (VehicleCameraType)i, target = seat, fieldOfView = 60 - 5 * i };

        // Decals and paint.
        CreateCustomDecal decals = truck.AddComponent<CreateCustomDecal>();
        decals.vehicleType = type;
        decals.decalLeft = NewDecal("DecalLeft", truck);
        decals.decalRight = NewDecal("DecalRight", truck);
        decals.decalHood = NewDecal("DecalHood", truck);
        decals.decalBumper = NewDecal("DecalBumper", truck);
        // Two paint materials per truck, named after the truck.
        decals.listOfMaterials = new[] { Mat(name + "Paint0"), Mat(name + "Paint1") };

        // Cabin dashboard and lights.
        DashBoardCabin cabin = truck.AddComponent<DashBoardCabin>();
        cabin.flashLightLeft = Obj("FlashLightLeft", truck, false);
        cabin.flashLightRight = Obj("FlashLightRight", truck, false);
        cabin.brakeLight = Obj("BrakeLight", truck, false);
        cabin.reverseLight = Obj("ReverseLight", truck, false);
        cabin.materialReverseLight = Mat("ReverseLight");
        cabin.materialDirectionalLightLeft = Mat("DirectionalLightLeft");
        cabin.materialDirectionalLightRight = Mat("DirectionalLightRight");
        cabin.externalDirectionalLightLeft = Mat("ExternalDirectionalLightLeft");
        cabin.externalDirectionalLightRight = Mat("ExternalDirectionalLightRight");
        cabin.spriteSteeringWheel = new Sprite { name = name + "SteeringWheel" };
        cabin.spriteDirectionalLightStick = new Sprite { name = name + "DirectionalLightStick" };
        // The gauge parts hang under the inside cabin, so they show only while it is active.
        cabin.textGearPosition = Add<TextMesh>("TextGearPosition", specs.cabinInternal);
        cabin.tachoMeterNeedle = Obj("TachoMeterNeedle", specs.cabinInternal).transform;
        cabin.speedoMeterNeedle = Obj("SpeedoMeterNeedle", specs.cabinInternal).transform;
        cabin.speedoMeterFactor = 1;

        SteeringWheelTruck wheel = truck.AddComponent<SteeringWheelTruck>();
        wheel.steeringWheel = Obj("SteeringWheel", specs.cabinInternal).transform;
        wheel.steeringSpeed = 100;
        // steeringSpeed 100 and rotatioAxisZ true are the same for every truck.
        wheel.rotatioAxisZ = true;
        return truck;
    }

    /// <summary>
    /// A cargo mission: the cargo shows at start and hides at the last checkpoint, and the first
    /// checkpoint switches nothing.
    /// </summary>
    static Mission TruckMission(string missionId, float wrongTruckPenalty, GameObject cargo)
    {
        return new Mission
        {
            missionId = missionId,
            wrongTruckPenalty = wrongTruckPenalty,
            onMissionStart = Ev(cargo, null),
            onFirstCheckPoint = Ev(null, null),
            onLastCheckPoint = Ev(null, cargo),
        };
    }

    static Decal NewDecal(string name, GameObject truck)
    {
        // Each decal gets its own material, named like the decal.
        Decal decal = Add<Decal>(name, truck);
        decal.material = Mat(name);
        return decal;
    }
}
