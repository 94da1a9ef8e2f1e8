/// <summary>
/// ArchRivalsMenuManager adds nothing to MenuManager; its constructor is empty.
/// </summary>
public class ArchRivalsMenuManager : MenuManager
{
	public ArchRivalsMenuManager()
	{
		
	}
} // ArchRivalsMenuManager
