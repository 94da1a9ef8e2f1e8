/*
 * JoustMenuCommands adds nothing to MenuCommands; its constructor is empty.
 */
using UnityEngine;

public class JoustMenuCommands : MenuCommands
{
	public JoustMenuCommands()
	{
		
	}
} // JoustMenuCommands
