/*
 * Builds world behaviours from bare GameObjects inside EngineHost's Build callback, then advances
 * simulated frames or seconds and checks the state they leave. Factory helpers make named objects,
 * tagged colliders, waypoints, materials, traffic cars and traffic lights. Names flattens a
 * renderer array into one comparable string of material names. Trigger sends enter or exit events
 * from a collider into a behaviour. Each test calls Fresh.Start first, and most end by asserting
 * that Errors is empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;

// World parts (J22 to J30): no scene holds them, so each test builds them as a scene would.
public class WorldTests
{
    /// <summary>
    /// The parent is set before localPosition, so coordinates are relative to the parent when one
    /// is given and world coordinates otherwise.
    /// </summary>
    static GameObject Go(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }
    static T Add<T>(string name, float x = 0, float y = 0, float z = 0, Transform parent = null) where T : Component { return Go(name, x, y, z, parent).AddComponent<T>(); }
    /// <summary>
    /// The object is named after its tag, which Body relies on when it looks up the child named
    /// "NPC".
    /// </summary>
    static Collider Tagged(string tag, Transform parent = null) { Collider c = Add<BoxCollider>(tag, 0, 0, 0, parent); c.tag = tag; return c; }
    static Waypoint Wp(string name, float x, float z, Transform parent = null) { return Add<Waypoint>(name, x, 0, z, parent); }
    static Material Mat(string name) { return new Material { name = name }; }
    /// <summary>
    /// Names are joined in array order, with "-" for a renderer without a material. A red light
    /// whose green lamp is unset therefore reads "red,off,-".
    /// </summary>
    static string Names(Renderer[] rs) { return string.Join(",", rs.Select(r => r.sharedMaterial == null ? "-" : r.sharedMaterial.name)); }
    static void Near(Vector3 want, Vector3 got, float tolerance = 0.01f) { Assert.True((want - got).magnitude < tolerance, want + " != " + got); }

    // A traffic car as its prefab holds it: "CenterOfMass", wheel colliders under "WheelsCollider", an NPC-tagged body.
    static TrafficSystemVehicle Car(string name, float x, Waypoint target)
    {
        // The car starts at 100 along z and wheel 0 spins at 600 rpm, which gives J23 a speed to
        // cap at maxSpeed 20 and a wheel spin to check.
        GameObject car = Go(name, x);
        car.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 100);
        Go("CenterOfMass", 0, 0.5f, 0, car.transform);
        Transform wheels = Go("WheelsCollider", 0, 0, 0, car.transform).transform;
        Add<WheelCollider>("WC1", 0, 0, 0, wheels).rpm = 600;
        Add<WheelCollider>("WC2", 0, 0, 0, wheels);
        Tagged("NPC", car.transform);
        TrafficSystemVehicle v = car.AddComponent<TrafficSystemVehicle>();
        v.listOfWheels = new[] { Go("Wheel", 0, 0, 0, car.transform).transform };
        v.mesheRenderer = car.AddComponent<MeshRenderer>();
        v.nextWaypoint = target; v.maxSpeed = 20; v.motorTorque = 7;
        return v;
    }
    /// <summary>
    /// Wheel indices follow child order, so WC1 is 0 and WC2 is 1.
    /// </summary>
    static WheelCollider Wheel(TrafficSystemVehicle v, int i) { return v.GetComponentsInChildren<WheelCollider>()[i]; }
    static Collider Body(TrafficSystemVehicle v) { return v.transform.Find("NPC").GetComponent<Collider>(); }
    /// <summary>
    /// The lamps are indexed red, yellow, green. The seconds argument sets traficLightTime, which
    /// J22 shows as the length of the first red phase.
    /// </summary>
    static TraficLightController Light(float seconds)
    {
        TraficLightController light = Add<TraficLightController>("Light");
        light.traficLightTime = seconds;
        light.listOfLights = new[] { Add<MeshRenderer>("R"), Add<MeshRenderer>("Y"), Add<MeshRenderer>("G") };
        light.materialRedLight = Mat("red"); light.materialYellowLight = Mat("yellow"); light.materialGreenLight = Mat("green"); light.materialLightOff = Mat("off");
        return light;
    }

    [Fact]
    public void J22_TrafficLightCyclesRedGreenYellowAndLinksNpcCars()
    {
        Fresh.Start();
        TraficLightController light = null; TrafficSystemVehicle inside = null;
        // The car's body enters the light's trigger before any frame runs, so the light links it
        // from the start.
        Build(() => { light = Light(10); inside = Car("In", 0, Wp("A", 0, 50)); });
        Trigger(light.gameObject, Body(inside), true);
        List<string> changes = new List<string>();
        for (int frame = 1; frame <= 1240; frame++)
        {
            Frame();
            string now = light.currentStatus + " " + Names(light.listOfLights);
            // An entry is added only when status and lamp materials differ from the previous
            // entry. Each entry is prefixed with the time rounded to whole seconds.
            if (changes.Count == 0 || !changes[changes.Count - 1].EndsWith(now)) changes.Add(Mathf.RoundToInt(Time.time) + " " + now);
            if (frame == 400) Assert.Equal(30, Wheel(inside, 0).brakeTorque); // linked: it stops at red
        }
        // With traficLightTime 10 the light is red until 10 s, green until 18 s and yellow until
        // 20 s. The first red shows the green lamp unset, and the later red has all three lamps
        // set.
        Assert.Equal(new[] { "0 red red,off,-", "10 green off,off,green", "18 yellow off,yellow,off", "20 red red,off,off" }, changes);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TrafficLightGroup_AlternatesGroupsWithYellowWalkLightsAndCrossings()
    {
        Fresh.Start();
        MeshRenderer[] a = null, b = null;
        GameObject crossA = Go("CrossA"), crossB = Go("CrossB");
        Build(() =>
        {
            // Each group has red, red-walk, yellow, green and green-walk lamps plus crossing
            // objects, and the two groups mirror each other.
            TrafficLightGroupController g = Add<TrafficLightGroupController>("Group");
            a = new[] { "Red", "RedWalk", "Yellow", "Green", "GreenWalk" }.Select(n => Add<MeshRenderer>(n)).ToArray();
            b = a.Select(r => Add<MeshRenderer>(r.name)).ToArray();
            g.listOfMeshRendererRed1 = new[] { a[0], a[1] }; g.listOfMeshRendererYellow1 = new[] { a[2] }; g.listOfMeshRendererGreen1 = new[] { a[3], a[4] };
            g.listOfMeshRendererRed2 = new[] { b[0], b[1] }; g.listOfMeshRendererYellow2 = new[] { b[2] }; g.listOfMeshRendererGreen2 = new[] { b[3], b[4] };
            g.listOfBoxCollidet1 = new[] { crossA }; g.listOfBoxCollidet2 = new[] { crossB };
            g.materialOff = Mat("off"); g.materialRedOn = Mat("red"); g.materialYellowOn = Mat("yellow");
            g.materialGreenOn = Mat("green"); g.materialGreenWalkOn = Mat("walkG"); g.materialRedWalkOn = Mat("walkR");
        });
        string go = "off,off,off,green,walkG", stop = "red,walkR,off,off,off X", yellow = "off,off,yellow,off,walkG";
        // Group 1 starts on green while group 2 is stopped. Group 1 turns yellow before the swap,
        // then group 2 gets green and later yellow, so one side is stopped at each check.
        string[] expected = { go + " | " + stop, go + " | " + stop, yellow + " | " + stop, stop + " | " + go, stop + " | " + yellow };
        float[] steps = { 0.5f, 11.3f, 4, 0.5f, 15.4f }; // to 0.5, 11.8, 15.8, 16.3 and 31.7 s
        for (int i = 0; i < steps.Length; i++)
        {
            RunSeconds(steps[i]);
            // " X" is appended when a group's crossing object is active. It appears only on the
            // stopped side.
            Assert.Equal(expected[i], Names(a) + (crossA.activeSelf ? " X" : "") + " | " + Names(b) + (crossB.activeSelf ? " X" : ""));
        }
    }

    [Fact]
    public void J23_TrafficVehicleDrivesFromFiveSecondsSteersWhenSeenAndWaitsBehindNpcs()
    {
        Fresh.Start();
        TrafficSystemVehicle seen = null, hidden = null;
        // The hidden car's renderer reports invisible, so it keeps facing forward, while the seen
        // car turns towards its waypoint at +x.
        Build(() => { seen = Car("Seen", 0, Wp("Right", 20, 0)); hidden = Car("Hidden", 50, Wp("Far", 70, 0)); hidden.mesheRenderer.isVisible = false; });
        // Before 5 s there is no motor torque. By 5.1 s both wheels drive at 7 with no brake, and
        // the speed is clamped from 100 to 20.
        RunSeconds(4.9f);
        Assert.Equal(0, Wheel(seen, 1).motorTorque);
        RunSeconds(0.2f);
        Assert.Equal(new[] { 7f, 0f, 7f }, new[] { Wheel(seen, 0).motorTorque, Wheel(seen, 0).brakeTorque, Wheel(seen, 1).motorTorque });
        Assert.Equal(20, seen.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Assert.Equal(50, seen.listOfWheels[0].localEulerAngles.x, 1); // a frame's turn at each of five steps
        Assert.True(seen.transform.forward.x > 0.95f);
        Near(Vector3.forward, hidden.transform.forward);
        // Blocked while an NPC is in its trigger; only an NPC leaving frees it.
        float[] brakes = new float[3];
        // Round one sends no exit, so the block must hold on its own. Round two sends a Player
        // exit, which must not release it. Only round three's NPC exit frees the car.
        Collider[] leaving = { null, Tagged("Player"), Body(hidden) };
        Trigger(seen.gameObject, Body(hidden), true);
        for (int i = 0; i < 3; i++)
        {
            if (leaving[i]) Trigger(seen.gameObject, leaving[i], false);
            RunSeconds(5);
            brakes[i] = Wheel(seen, 1).brakeTorque;
        }
        Assert.Equal(new[] { 30f, 30f, 0f }, brakes);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TrafficVehicle_StopsAtRedAndPicksLinkedWaypoint()
    {
        Fresh.Start();
        TraficLightController light = null; TrafficSystemVehicle car = null;
        Build(() =>
        {
            light = Light(13); // red to 13 s, green to 24 s, yellow to 26 s, then red
            Waypoint w1 = Wp("W1", 0, 30), w2 = Wp("W2", 30, 30), w3 = Wp("W3", 30, 0);
            w1.left = w2; w2.right = w3; w3.next = w1; // one branch each: the missing ones are passed over
            car = Car("Car", 0, w1);
            // The car is placed exactly on each waypoint, so an arrival distance of 1 is met on
            // the next step.
            car.arrivalDistance = 1;
        });
        Trigger(light.gameObject, Body(car), true);
        Trigger(light.gameObject, Tagged("Player"), true); // not an NPC: ignored
        RunSeconds(0.1f);
        string trace = "";
        for (int i = 1; i <= 7; i++) // the car arrives at 0, 5, ... 30 s and drives from 5 s; it leaves the light's trigger at 30 s
        {
            car.transform.position = car.nextWaypoint.transform.position;
            RunSeconds(5);
            // Each entry is the target 5 s after the car was placed on the previous one. "!" marks
            // wheel 0 braking, which happens while the light is red and the car is in its trigger.
            trace += car.nextWaypoint.name + (Wheel(car, 0).brakeTorque > 0 ? "! " : " ");
            if (i == 6) Trigger(light.gameObject, Body(car), false);
        }
        Assert.Equal("W1! W1! W2 W3 W1 W2! W3 ", trace); // at 25.1 s yellow still lets it go on to W2
        car.transform.position = car.nextWaypoint.transform.position;
        RunFrames(3); // arrival is seen within a step, not 5 s later
        Assert.Equal("W1", car.nextWaypoint.name);
    }

    [Fact]
    public void J24_NpcFollowsNumberedTargetsWrapsToOneAndLeavesItsArea()
    {
        Fresh.Start();
        // The counter starts at 4 so that the first frame's reset to 0 can be seen.
        NPCPathController.currentNpcNumber = 4;
        NPCPath path = null; NPCController npc = null; Waypoint w1 = null, w2 = null, w3 = null;
        Build(() =>
        {
            Add<NPCPathController>("NPCs");
            path = Add<NPCPath>("Path"); path.pathName = "P";
            // The waypoints are created in the order 3, 1, 2. The path lists them by the number in
            // their names, not by creation order, and w3 gets index 2.
            w3 = Wp("P-w-3", 0, 2, path.transform); w1 = Wp("P-w-1", 20, 0, path.transform); w2 = Wp("P-w-2", 20, 20, path.transform);
            w1.next = w2; w2.next = w3; w3.next = w1;
            npc = Add<NPCController>("Npc"); npc.npcPath = path.transform; npc.target = w3.transform;
            npc.listOfWheels = new[] { Go("Wheel", 0, 0, 0, npc.transform).transform };
        });
        RunFrames(1);
        Assert.True(NPCPathController.currentNpcNumber == 0 && w3.index == 2);
        Assert.Equal(new[] { w1, w2, w3 }, path.listOfWaypoints);
        Assert.Same(w1.transform, npc.target); // 3 was the last: back to 1
        // From w3 the NPC turns towards w1 at +x, and the wheel has turned 50 degrees by then.
        Near(Vector3.right, npc.transform.forward);
        Assert.Equal(50, npc.listOfWheels[0].localEulerAngles.x, 1);
        RunSeconds(6.5f); // past 1 at about 3 s and 2 at about 6 s
        Assert.Same(w3.transform, npc.target);
        // With the counter at 2, leaving an Area trigger destroys the NPC and lowers the counter
        // to 1.
        NPCPathController.currentNpcNumber = 2;
        Trigger(npc.gameObject, Tagged("Area"), false);
        RunFrames(1);
        Assert.True(NPCPathController.currentNpcNumber == 1 && npc == null);
        Assert.Empty(Errors);
    }

    [Fact]
    public void J25_BusLineFillsItsPathAndRoutesAgainAtTheThirdWrongWaypoint()
    {
        Fresh.Start();
        Waypoint l1 = null, l2 = null, l3 = null, o1 = null, o2 = null, o3 = null, o4 = null;
        BusStop pass = null, stop = null;
        Build(() =>
        {
            Add<PathFinder>("PathFinder");
            l1 = Wp("L1", 0, 0); l2 = Wp("L2", 0, 10); l3 = Wp("L3", 0, 20);
            o1 = Wp("O1", 10, 0); o2 = Wp("O2", 10, 10); o3 = Wp("O3", 10, 20); o4 = Wp("O4", 20, 20);
            l1.next = l2; l2.next = l3; o3.next = o4; o3.right = l1;
            // L1's busStop object has no BusStop component, so L1 ends up without a
            // busStopComponent. L2 and L3 point at real stops and are linked both ways.
            l1.busStop = Go("NotAStop");
            // L1's two marker renderers are disabled after the first frame.
            l1.listOfMeshRenderes = new[] { Add<MeshRenderer>("Arrow"), Add<MeshRenderer>("Mark") };
            pass = Add<BusStop>("Pass", 5, 0, 10); pass.stopSign = Go("PassSign"); l2.busStop = pass.gameObject;
            // Only Stop has stopHere set, so only its sign stays active.
            stop = Add<BusStop>("Stop", 5, 0, 20); stop.stopSign = Go("StopSign"); stop.stopHere = true; l3.busStop = stop.gameObject;
        });
        RunFrames(1);
        Assert.True(pass.waypointParent == l2 && l2.busStopComponent == pass && l1.busStopComponent == null);
        Assert.True(!l1.listOfMeshRenderes[0].enabled && !l1.listOfMeshRenderes[1].enabled && !pass.stopSign.activeSelf && stop.stopSign.activeSelf);

        // Filling from L1 to L3 keeps just L1, L2 and L3 from the list, dropping O1 and O2, and
        // marks them isInThePath.
        PathFinder.FillPathWithLinePath(l1, l3, new[] { o1, l1, l2, l3, o2 });
        Assert.Equal(new object[] { l1, l2, l3 }, PathFinder.arrayOfPath.ToArray());
        Assert.True(l1.isInThePath && l3.isInThePath && !o1.isInThePath);
        Collider truck = Tagged("Player");
        // The truck touches off-path waypoints before and after L2, which is on the path. The path
        // still has three entries after these and after an NPC enters O3, and only the truck
        // reaching O3 rebuilds it.
        foreach (Waypoint w in new[] { o1, o2, l2, o1, o2 }) Trigger(w.gameObject, truck, true);
        Trigger(o3.gameObject, Tagged("NPC"), true);
        Assert.Equal(3, PathFinder.arrayOfPath.Count);
        Trigger(o3.gameObject, truck, true);
        // The line from its first stopping stop, then the search from O3 back to the line's start (O4 is a dead end).
        Assert.Equal(new object[] { l3, o3, l1 }, PathFinder.arrayOfPath.ToArray());
        // O3 joins the path, and O4 is marked isDirt after being tried as a dead end.
        Assert.True(o3.isInThePath && o4.isDirt);
        Assert.Empty(Errors);
    }

    [Fact]
    public void PathFinder_SearchesNextLeftRightDepthFirstAndBacktracks()
    {
        Fresh.Start();
        Waypoint s = Wp("S", 0, 0), a = Wp("A", 0, 10), b = Wp("B", 0, 20), c = Wp("C", -10, 0), t = Wp("T", -10, 10);
        s.next = a; s.left = c; s.right = t; // right is tried last
        a.next = b; a.left = s;              // B is a dead end, S the root
        c.next = a; c.right = t;             // A has already failed
        PathFinder.rootPoint = s;
        // From S, next leads to A, which fails because B is a dead end and its left is the root.
        // Left then reaches C, whose next A has already failed, and C's right finds T before S's
        // right is tried. The path keeps C and T, A and B are dirty, and S and C are marked in the
        // path.
        Assert.Same(t, PathFinder.Find(s, t, true));
        Assert.Equal(new object[] { c, t }, PathFinder.arrayOfPath.ToArray());
        Assert.True(a.isDirt && b.isDirt && !c.isDirt && s.isInThePath && c.isInThePath && !a.isInThePath);
    }

    [Fact]
    public void J26_TrailerHitchesToTheTruckAndSuspensionsFollowTheirShafts()
    {
        Fresh.Start();
        Rigidbody truck = Add<Rigidbody>("Truck");
        // The hitch point sits at (0, 1, -5) under the truck, which is at the origin.
        Transform point = Go("Hitch", 0, 1, -5, truck.transform).transform;
        Trailer trailer = null; TrailerConnectionController hitch = null; SuspensionController spring = null; SuspensionAnimationController arm = null;
        Build(() =>
        {
            trailer = Add<Trailer>("Trailer", 0, 0, -10);
            trailer.localRigidbody = trailer.gameObject.AddComponent<Rigidbody>();
            trailer.centerOfMass = Go("COM", 0, -1, 0.5f, trailer.transform).transform;
            // The collider sits at local (1, 0, -2) and is turned 20 degrees. With the trailer at
            // z -10, the visual wheel is moved to world (1, 0, -12) with the same rotation.
            trailer.listOfWheelColliders = new[] { Add<WheelCollider>("Collider", 1, 0, -2, trailer.transform) };
            trailer.listOfWheelColliders[0].transform.localRotation = Quaternion.Euler(0, 20, 0);
            trailer.listOfWheels = new[] { Go("Wheel").transform };
            hitch = trailer.gameObject.AddComponent<TrailerConnectionController>(); hitch.truck = truck.gameObject; hitch.connectionPoint = point;
            spring = Add<SuspensionController>("Spring"); spring.referenceShaft = Go("Shaft", 0, 0, 2).transform; spring.initialDistance = 1.5f;
            arm = Add<SuspensionAnimationController>("Arm"); arm.animationSuspension = arm.gameObject.AddComponent<Animation>();
            // A pivot at z -0.1 against a travel of 0.2 gives normalizedTime 0.5. Moving it to -1
            // later pushes the time to its upper limit of 1.
            arm.pivot = Go("Pivot", 0, 0, -0.1f).transform; arm.suspensionTravel = 0.2f;
        });
        RunFrames(3);
        Assert.Equal(new Vector3(0, -1, 0.5f), trailer.localRigidbody.centerOfMass);
        Near(new Vector3(1, 0, -12), trailer.listOfWheels[0].position);
        Assert.True(Quaternion.Euler(0, 20, 0) == trailer.listOfWheels[0].rotation);
        CharacterJoint joint = trailer.GetComponent<CharacterJoint>();
        Assert.True(joint.connectedBody == truck && point.parent == truck.transform);
        // The anchor is the hitch point in trailer space: world (0, 1, -5) minus the trailer's (0,
        // 0, -10) gives (0, 1, 5).
        Near(new Vector3(0, 1, 5), joint.anchor);
        Assert.Equal(new[] { 3.0, 0.5 }, new[] { spring.transform.localScale.z, arm.animationSuspension["ArmatureAction"].normalizedTime }.Select(v => System.Math.Round(v, 3)));
        arm.pivot.localPosition = new Vector3(0, 0, -1);
        // Disabling the hitch removes the joint, and enabling it adds a new joint to the truck at
        // once, without waiting a frame.
        hitch.enabled = false;
        RunFrames(2);
        Assert.Equal(1, arm.animationSuspension["ArmatureAction"].normalizedTime);
        Assert.Null(trailer.GetComponent<CharacterJoint>());
        hitch.enabled = true;
        Assert.Same(truck, trailer.GetComponent<CharacterJoint>().connectedBody);
        Assert.Empty(Errors);
    }

    static LensFlare Flare(float z) { LensFlare f = Add<LensFlare>("Flare", 0, 0, z); f.brightness = 2; f.gameObject.AddComponent<LensFlareController>(); return f; }
    static MeshRenderer Paint(string name, Material[] colours) { CarColor car = Add<CarColor>(name); car.listOfMaterial = colours; return car.meshRenderer = car.gameObject.AddComponent<MeshRenderer>(); }
    static MissionEvent Ev(GameObject on, GameObject off)
    {
        // Where(g => g) uses Unity's bool conversion to drop a null argument, giving an empty
        // array rather than one that holds null.
        return new MissionEvent { listOfObjectsToActivate = new[] { on }.Where(g => g).ToArray(), listOfObjectsToDeactivate = new[] { off }.Where(g => g).ToArray() };
    }

    [Fact]
    public void J27_SmallBehavioursAimFollowColourTriggerAndRunCargoEvents()
    {
        Fresh.Start();
        Transform target = Go("Target", 10, 0, 10).transform;
        GameObject box = Go("Box"), old = Go("Old"), other = Go("Other"), controls = Go("Controls");
        box.SetActive(false); other.SetActive(false);
        Go("Pedal", 0, 0, 0, controls.transform).SetActive(false);
        Material[] colours = { Mat("c0"), Mat("c1"), Mat("c2") };
        List<GameObject> entered = new List<GameObject>();
        LookAt level = null; SimpleAxisController axis = null; SmoothFollow3D follow = null; LensFlare near = null, far = null;
        MeshRenderer painted = null, plain = null; GameObjectTrigger gate = null; TruckCargoController cargo = null;
        Build(() =>
        {
            level = Add<LookAt>("Level"); level.target = Go("Above", 0, 10, 10).transform; level.lockX = true;
            // Only followX is set, so the object takes the target's x of 10 and keeps y 2 and z 3.
            axis = Add<SimpleAxisController>("Axis", 1, 2, 3); axis.target = target; axis.followX = true;
            follow = Add<SmoothFollow3D>("Follow"); follow.target = target; follow.smoothRotation = false;
            Add<Camera>("Main").tag = "MainCamera";
            // The two flares differ only in z. From brightness 2, the one at z 3 ends at 3 and the
            // one at z 9 ends at 1.
            near = Flare(3); far = Flare(9);
            // The object whose name ends in 2 gets colours[2], and the plain "Car" is left without
            // a material.
            painted = Paint("Car 2", colours); plain = Paint("Car", colours);
            gate = Add<GameObjectTrigger>("Gate"); gate.onTriggerEnterDelegate = go => entered.Add(go);
            // Two control objects are created, yet the scene ends with a single EventSystem, and
            // the inactive Pedal child under Controls is switched on.
            controls.AddComponent<MobileVehicleControl>(); Add<MobileVehicleControl>("MoreControls");
            cargo = Add<TruckCargoController>("Cargo");
            cargo.listOfMissions = new[]
            {
                new Mission { missionId = "m1", onMissionStart = Ev(box, old), onFirstCheckPoint = Ev(old, null), onLastCheckPoint = Ev(null, box) },
                new Mission { missionId = "m2", wrongTruckPenalty = 0.5f, onMissionStart = Ev(other, null) },
            };
        });
        RunFrames(2);
        Near(Vector3.forward, level.transform.forward); // pitch locked: it stays level
        Near(new Vector3(10, 2, 3), axis.transform.position);
        Assert.Equal(new[] { 3.0, 1.0 }, new[] { near.brightness, far.brightness }.Select(v => System.Math.Round(v, 3)));
        // The expected spot is the target (10, 0, 10) raised 3 and set back 3 along z. After 60
        // frames the follower is within 0.2 of it.
        Vector3 behind = new Vector3(10, 3, 7);
        Assert.True(Vector3.Distance(behind, follow.transform.position) > 10); // eased: smoothing is always on
        RunFrames(58);
        Near(behind, follow.transform.position, 0.2f);
        Assert.True(painted.sharedMaterial == colours[2] && plain.sharedMaterial == null);
        Collider truck = Tagged("Player");
        // Both enter and exit are sent, but only the enter reaches the delegate.
        Trigger(gate.gameObject, truck, true);
        Trigger(gate.gameObject, truck, false);
        Assert.Equal(new[] { truck.gameObject }, entered);
        Assert.True(controls.transform.GetChild(0).gameObject.activeSelf);
        Assert.Single(Object.FindObjectsOfType<EventSystem>());
        // Starting m1 activates Box and deactivates Old. m2's object stays off because its mission
        // is never started.
        cargo.OnStartMission("m1");
        Assert.True(box.activeSelf && !old.activeSelf && !other.activeSelf);
        cargo.OnFirstCheckPoint("m1");
        cargo.OnLastCheckPoint("m1");
        Assert.True(old.activeSelf && !box.activeSelf);
        // An unknown mission id gives a penalty of 0.
        Assert.Equal(new[] { 0.5f, 0f }, new[] { cargo.GetWrongTruckPenalty("m2"), cargo.GetWrongTruckPenalty("none") });
        Assert.Empty(Errors);
    }

    [Fact]
    public void J28_MissionPathLinesBezierCurveAndOneScreenShotPerRequest()
    {
        Fresh.Start();
        Material line = Mat("line"); Transform mission = null; CalculateBezier curve = null;
        Camera cam = Add<Camera>("PhotoCamera"); cam.enabled = false;
        CameraScreenShot shooter = null; List<byte[]> photos = new List<byte[]>();
        Build(() =>
        {
            shooter = Add<CameraScreenShot>("Shooter"); shooter.currentCamera = cam; shooter.onTakePhoto += photo => photos.Add(photo);
            DrawMissionPath draw = Add<DrawMissionPath>("Mission"); draw.material = line; mission = draw.transform;
            // The children are made in the order 3, 1, 4, 2, but lines join them by name: 1 to 2
            // and 2 to 3 get lines on layer 8. The existing renderer on 3 is left empty, and 4, as
            // the last, gets none.
            foreach (string n in new[] { "3", "1", "4", "2" }) Go(n, int.Parse(n) * 10, 0, 0, mission);
            mission.Find("3").gameObject.AddComponent<LineRenderer>(); // a line already there is left alone
            curve = Add<CalculateBezier>("Curve");
            // At t = 0.5 the cubic weights are 1/8, 3/8, 3/8 and 1/8, so x = (0 + 0 + 30 + 10) / 8
            // = 5 and z = (0 + 30 + 30 + 0) / 8 = 7.5.
            curve.start = Go("S").transform; curve.handle1 = Go("H1", 0, 0, 10).transform; curve.handle2 = Go("H2", 10, 0, 10).transform; curve.end = Go("E", 10, 0, 0).transform;
        });
        RunFrames(50);
        LineRenderer[] lines = new[] { "1", "2", "3", "4" }.Select(n => mission.Find(n).GetComponent<LineRenderer>()).ToArray();
        for (int i = 0; i < 2; i++)
        {
            Near(new Vector3(10 * i + 10, 0, 0), lines[i].GetPosition(0));
            Near(new Vector3(10 * i + 20, 0, 0), lines[i].GetPosition(1));
            Assert.True(lines[i].gameObject.layer == 8 && lines[i].material == line && lines[i].startWidth == 20);
        }
        Assert.True(lines[2].positionCount == 0 && lines[2].gameObject.layer == 0 && lines[3] == null);
        Near(new Vector3(5, 0, 7.5f), curve.q1, 0.2f); // halfway after 50 steps of 0.01
        Assert.Empty(photos);
        // Each TakeShot produces one photo and one render from the disabled camera, leaves the
        // camera disabled and clears RenderTexture.active.
        shooter.TakeShot();
        RunFrames(3);
        Assert.True(photos.Count == 1 && !cam.enabled && cam.renderCount == 1 && RenderTexture.active == null);
        shooter.TakeShot();
        RunFrames(250);
        Assert.Equal(2, photos.Count);
        Near(curve.end.position, curve.q1, 0.5f); // and it stops at its end point
        Assert.Empty(Errors);
    }

    [Fact]
    public void RealtimeCubemap_AllFacesFirstThenOneFaceAFrameAndRebuiltAfterDisable()
    {
        Fresh.Start();
        RealtimeCubemap mirror = null; Material m1 = Mat("m1"), m2 = Mat("m2"); Cubemap sky = new Cubemap();
        Build(() =>
        {
            mirror = Add<RealtimeCubemap>("Mirror", 1, 2, 3);
            mirror.materialRelfection = new[] { m1, m2 }; mirror.defaultCubemap = sky; mirror.oneFacePerFrame = true;
            // A second cubemap with no materials to reflect must run without errors.
            Add<RealtimeCubemap>("NothingToReflect");
        });
        RunFrames(1);
        Camera cam = Object.FindObjectOfType<Camera>();
        RenderTexture rt = (RenderTexture)m1.GetTexture("_Cube");
        // The first frame renders all six faces at once: mask 63 = 1 + 2 + 4 + 8 + 16 + 32. Both
        // materials share one cube RenderTexture, and the camera stays disabled for manual
        // renders.
        Assert.Equal(new[] { 1, 63 }, new[] { cam.renderCount, cam.lastCubemapFaceMask });
        Assert.True(rt.isCubemap && m2.GetTexture("_Cube") == rt && !cam.enabled);
        List<int> masks = new List<int>();
        for (int frame = 2; frame <= 13; frame++)
        {
            int before = cam.renderCount;
            RunFrames(1);
            if (cam.renderCount > before) masks.Add(cam.lastCubemapFaceMask);
        }
        Assert.Equal(new[] { 1, 2, 4, 8, 16, 32 }, masks); // every second frame, all six faces in turn
        // Disabling the component destroys its camera and texture at once, which Unity's == null
        // reports. Re-enabling builds a new texture.
        mirror.enabled = false;
        Assert.True(cam == null && rt == null);
        mirror.enabled = true;
        RunFrames(2);
        Assert.True(m1.GetTexture("_Cube") is RenderTexture && m1.GetTexture("_Cube") != rt);
        cam = Object.FindObjectOfType<Camera>();
        int renders = cam.renderCount;
        // Disable() puts the default cubemap back on both materials and stops further renders.
        mirror.Disable();
        RunFrames(4);
        Assert.True(m1.GetTexture("_Cube") == sky && m2.GetTexture("_Cube") == sky && cam.renderCount == renders);
        Assert.Empty(Errors);
    }

    [Fact]
    public void J29_SaveToTxtWritesEachMeshUnderItsParent()
    {
        Fresh.Start();
        // A temporary directory becomes the current directory because the output is written to a
        // relative path named after the component's object.
        string before = Directory.GetCurrentDirectory(), dir = Directory.CreateTempSubdirectory("savetotxt").FullName;
        try
        {
            Directory.SetCurrentDirectory(dir);
            Build(() =>
            {
                Transform root = Go("Root").transform;
                Transform rock = Add<MeshFilter>("Rock", 1, 2, 3, root).transform;
                rock.localScale = new Vector3(2, 2, 2); rock.localEulerAngles = new Vector3(0, 90, 0);
                Go("Tree", 4, 0, 0, Go("Group", 0, 0, 5, root).transform).AddComponent<MeshFilter>();
                Add<SaveToTxt>("Scenery").parent = root;
            });
            RunFrames(1);
            // Each mesh gives four lines: name, scale, position and euler angles. Tree's position
            // combines Group's z 5 with its own x 4, so positions are not the immediate parent's
            // local values.
            Assert.Equal(new[] { "Rock", "(2.0, 2.0, 2.0)", "(1.0, 2.0, 3.0)", "(0.0, 90.0, 0.0)", "Tree", "(1.0, 1.0, 1.0)", "(4.0, 0.0, 5.0)", "(0.0, 0.0, 0.0)" },
                File.ReadAllLines(Path.Combine(dir, "Assets/Scripts/Utils/Scenery.txt")));
        }
        finally
        {
            Directory.SetCurrentDirectory(before);
            Directory.Delete(dir, true);
        }
    }

    static byte[] Shade(Gradient gradient, params Vector3[] points)
    {
        // Red vertices are passed through ModifyMesh, and each vertex's red byte is returned so
        // the gradient can be read per vertex.
        VertexHelper helper = new VertexHelper();
        foreach (Vector3 p in points) helper.AddVert(new UIVertex { position = p, color = Color.red });
        gradient.ModifyMesh(helper);
        return Enumerable.Range(0, helper.currentVertCount).Select(i => { UIVertex v = new UIVertex(); helper.PopulateUIVertex(ref v, i); return v.color.r; }).ToArray();
    }

    [Fact]
    public void J30_GradientColoursVerticesVerticallyOrAcrossWithItsOffset()
    {
        Fresh.Start();
        Gradient gradient = Add<Gradient>("Label");
        // The default vertical mode scales red by y between 0 and 20: y 0, 10 and 20 give 0, 127
        // and 255, and x has no effect.
        Assert.Equal(new byte[] { 0, 127, 255, 0 }, Shade(gradient, new Vector3(0, 0), new Vector3(5, 10), new Vector3(0, 20), new Vector3(10, 0)));
        gradient.GradientType = Gradient.Type.Horizontal;
        gradient.Offset = 0.5f;
        // Horizontal mode reads x from 0 to 10. With Offset 0.5, x 0 and 5 give 0 and x 10 gives
        // 127.
        Assert.Equal(new byte[] { 0, 0, 127 }, Shade(gradient, new Vector3(0, 20), new Vector3(5, 0), new Vector3(10, 20)));
        // An empty vertex list must not throw.
        Shade(gradient);
        gradient.enabled = false;
        // A disabled gradient leaves the vertex colours unchanged at full red.
        Assert.Equal(new byte[] { 255, 255 }, Shade(gradient, new Vector3(0, 0), new Vector3(0, 20)));
    }
}
