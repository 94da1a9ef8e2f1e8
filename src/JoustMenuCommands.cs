using UnityEngine;

// Token: 0x020001EE RID: 494
public class JoustMenuCommands : MenuCommands
{
	/// <summary>
	/// Game-specific command set that inherits all behavior from MenuCommands.
	/// </summary>
	public JoustMenuCommands()
	{
		
	}
} // JoustMenuCommands
