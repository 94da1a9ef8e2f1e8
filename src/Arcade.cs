/// <summary>
/// The arcade's global state is the arcade scene's controller.
/// </summary>
public static class Arcade
{
	public static ArcadeSceneController GlobalState
	{
		get { return ArcadeSceneController.Instance; }
	}
}
