using UnityEngine;

/// <summary>
/// Plays the interface's one-shot clips, turning off the one before.
/// </summary>
public class MusicManager : MonoBehaviour
{
	public static MusicManager instance;

	public void PlayOneShotTurnOffPrevious(AudioClip clip, float volume, float delay, bool loop)
	{
	}
}
