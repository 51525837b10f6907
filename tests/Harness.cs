using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// The engine's state is global, as Unity's is: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Puts the engine and the game's static fields back to how the program starts.</summary>
public static class Fresh
{
    static Dictionary<FieldInfo, object> initial;

    public static void Start()
    {
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type type in new[] { typeof(GameController).Assembly, typeof(RCC_Settings).Assembly }.SelectTypes())
            {
                if (type.ContainsGenericParameters || type.Namespace == "UnityEngine") continue;
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) initial[f] = Copy(f.GetValue(null));
            }
            Scenes.Register();
        }
        foreach (KeyValuePair<FieldInfo, object> pair in initial) pair.Key.SetValue(null, Copy(pair.Value));
        EngineHost.Reset();
    }

    static IEnumerable<Type> SelectTypes(this Assembly[] assemblies)
    {
        foreach (Assembly a in assemblies) foreach (Type t in a.GetTypes()) yield return t;
    }

    static object Copy(object value)
    {
        if (value is Array array) return array.Clone();
        if (value is IList || value is IDictionary) return Activator.CreateInstance(value.GetType());
        return value;
    }
}

public static class Play
{
    /// <summary>The first scene for one frame (its managers wake and the store initialises), then the scene asked for.</summary>
    public static void Scene(string name)
    {
        Fresh.Start();
        EngineHost.LoadScene("Splash");
        EngineHost.RunFrames(1);
        if (name == "Splash") return;
        EngineHost.LoadScene(name);
        EngineHost.RunFrames(1);
    }

    /// <summary>The game scene with the truck and control type chosen in the store.</summary>
    public static GameController Game(VehicleType truck = VehicleType.accelo, int controlType = 0)
    {
        Scene("Splash");
        PlayerPrefs.SetInt(Constants.KEY_CONTROL_TYPE, controlType);
        UserProfile.GetInstance().lastSelectedVehicle = truck;
        EngineHost.LoadScene("GameScene");
        EngineHost.RunFrames(1);
        return GameController.Instance;
    }

    public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>Test-only: what the store calls once a product is paid.</summary>
    public static void Pay(string product) { InAppManager.Finished(InAppManager.GetProductBundleId(product)); }
}
