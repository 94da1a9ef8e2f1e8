/// <summary>
/// JoustMenuManager adds nothing to MenuManager; its constructor is empty.
/// </summary>
public class JoustMenuManager : MenuManager
{
	public JoustMenuManager()
	{
		
	}
} // JoustMenuManager
