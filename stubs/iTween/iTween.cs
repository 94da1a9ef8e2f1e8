// Stand-in for the iTween plug-in: MoveTo moves an object to a position over the given time, in
// frames, then sends "oncomplete" to its target. Easing is linear.
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves an object at an even speed from where it is to args "position" over "time" seconds, then
/// sends "oncomplete"; unlike iTween, this stub ignores "easetype" and every other key.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutSine }

    Vector3 mFrom, mTo;
    float mStart, mTime;
    Hashtable mArgs;
    bool mPaused;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        foreach (iTween old in target.GetComponentsInChildren<iTween>())
            if (old.gameObject == target) Destroy(old);
        iTween tween = target.AddComponent<iTween>();
        tween.mArgs = args;
        tween.mFrom = target.transform.position;
        tween.mTo = args.ContainsKey("position") ? (Vector3)args["position"] : tween.mFrom;
        tween.mTime = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.mStart = Time.time;
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponentsInChildren<iTween>())
            if (tween.gameObject == target) tween.mPaused = true;
    }

    void Update()
    {
        if (mPaused) return;
        float t = mTime <= 0f ? 1f : Mathf.Clamp01((Time.time + Time.deltaTime - mStart) / mTime);
        transform.position = mFrom + (mTo - mFrom) * t;
        if (t < 1f) return;
        Destroy(this);
        if (!mArgs.ContainsKey("oncomplete")) return;
        GameObject completeTarget = mArgs.ContainsKey("oncompletetarget") ? (GameObject)mArgs["oncompletetarget"] : gameObject;
        completeTarget.SendMessage((string)mArgs["oncomplete"], mArgs["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }
}
