using UnityEngine;

/// <summary>
/// The player's HUD in the arcade.
/// </summary>
public class PlayerHud : MonoBehaviour
{
	public static PlayerHud instance;

	public MonoBehaviour myPlayer;

	void Awake()
	{
		instance = this;
	}
}
