// Stand-in for the NGUI plug-in: event delegates, the progress bar, the texture widget, and the
// listener that forwards an event by name to a target and then runs its delegates.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback callback) { mCallback = callback; }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray()) del.mCallback();
    }
}

public class UIProgressBar : MonoBehaviour
{
    public float value { get; set; }

    /// <summary>Shows the bar's value as it is now.</summary>
    public void ValueChanged()
    {
        Debug.Log("UIProgressBar " + name + ": " + value);
    }
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture { get; set; }
}

public class UAListener : MonoBehaviour
{
    public MonoBehaviour target;
    public string eventName;
    public List<EventDelegate> onEvent = new List<EventDelegate>();

    /// <summary>The event arrives: the target's method named eventName gets the value, then the delegates run.</summary>
    public void Raise(float value)
    {
        target.SendMessage(eventName, value);
        EventDelegate.Execute(onEvent);
    }
}
