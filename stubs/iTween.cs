// Stand-in for the iTween tweening library: only ValueTo on a Vector2 (from -> to over "time"
// seconds of scaled time), with its onupdate / oncomplete messages, and Stop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector2 from;
    Vector2 to;
    float time;
    float elapsed;
    string onupdate;
    GameObject onupdatetarget;
    string oncomplete;
    GameObject oncompletetarget;
    bool removed;

    // Pairs of key, value.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = (Vector2)args["from"];
        tween.to = (Vector2)args["to"];
        // A missing time gives 0 here, so the tween ends on its first Update; iTween's own default
        // time is one second.
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 0f;
        tween.onupdate = args["onupdate"] as string;
        tween.onupdatetarget = (args["onupdatetarget"] as GameObject) ?? target;
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompletetarget = (args["oncompletetarget"] as GameObject) ?? target;
    }

    void Update()
    {
        if (removed)
            return;

        elapsed += Time.deltaTime;
        if (elapsed < time)
        {
            // Progress is linear here, whereas iTween eases by an easetype that defaults to an
            // ease-out curve.
            SendUpdate(Vector2.Lerp(from, to, elapsed / time));
            return;
        }

        SendUpdate(to);
        if (!removed && !string.IsNullOrEmpty(oncomplete) && oncompletetarget != null)
            oncompletetarget.SendMessage(oncomplete, null, SendMessageOptions.DontRequireReceiver);

        // oncomplete may already have stopped this tween.
        if (!removed)
        {
            removed = true;
            Destroy(this);
        }
    }

    void SendUpdate(Vector2 value)
    {
        if (!string.IsNullOrEmpty(onupdate) && onupdatetarget != null)
            onupdatetarget.SendMessage(onupdate, value, SendMessageOptions.DontRequireReceiver);
    }

    static void Remove(iTween tween)
    {
        if (tween.removed)
            return;
        tween.removed = true;
        DestroyImmediate(tween);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            Remove(tween);
    }

    public static void Stop()
    {
        foreach (iTween tween in FindObjectsOfType<iTween>())
            Remove(tween);
    }
}
