using UnityEngine;

/// <summary>
/// An inspectable object that runs a mini-game session on its own machine.
/// </summary>
public abstract class InspectableMiniGame : InspectableObject
{
	protected const float GALAGA_GAME_RAYCAST_DISTANCE = 100.0f;

	public GameObject GameArea;
	public GalagaEmulator galagaEmulator;
	public bool galagaInitialized;

	protected RaycastHit mHit;
	protected GameObject mHitObject;

	public virtual void StartGameSession()
	{
	}

	public virtual void EndGameSession()
	{
	}

	public virtual void ShowHelp()
	{
	}

	public virtual void EnableInput()
	{
	}

	public virtual void DisableInput()
	{
	}

	public virtual void HideGUIs(bool hide)
	{
	}

	protected void ActivateInput()
	{
		// The game's own OnInput gets the touch gestures, once, however often input is activated.
		Messager.UnsubscribeAll(this);
		Messager.Subscribe(this, Messaging.TOUCH_GESTURE, info => SendMessage("OnInput", info));
	}
}
