using UnityEngine;

/// <summary>
/// Holds the balls shown on the skee-ball machine.
/// </summary>
public class SkeeBallMachineBallHolder : MonoBehaviour
{
	public GameObject[] balls;
}
