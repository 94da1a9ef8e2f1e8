// Token: 0x020001EF RID: 495
public class JoustMenuManager : MenuManager
{
	/// <summary>
	/// Per-game menu manager kept as its own type; all behavior comes from MenuManager.
	/// </summary>
	public JoustMenuManager()
	{
		
	}
} // JoustMenuManager
