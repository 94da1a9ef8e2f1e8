/*
 * Awake gives the progress bar a listener aimed at this object's SetProgress and hooks its event
 * to the bar's ValueChanged; SetProgress writes the bar's value.
 */
using UnityEngine;

public class DownloadingContentMessage : MonoBehaviour
{
    [SerializeField] UIProgressBar DownloadProgressBar;

    void Awake()
    {
        UAListener listener = DownloadProgressBar.gameObject.AddComponent<UAListener>();
        listener.target = this;
        listener.eventName = "SetProgress";
        EventDelegate.Add( listener.onEvent , DownloadProgressBar.ValueChanged );        
    }

    public void SetProgress( float progress )
    {
        DownloadProgressBar.value = progress;     
    }
}
