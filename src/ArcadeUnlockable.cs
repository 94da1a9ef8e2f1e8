using UnityEngine;



/// <summary>
/// Marks a machine as unlockable; type is the only data it holds.
/// </summary>
public class ArcadeUnlockable : MonoBehaviour 
{	
	// declare the type of machine it is
	public string type;
}
