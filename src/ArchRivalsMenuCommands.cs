/*
 * ArchRivalsMenuCommands adds nothing to MenuCommands; its constructor is empty.
 */
using UnityEngine;

public class ArchRivalsMenuCommands : MenuCommands
{
	public ArchRivalsMenuCommands()
	{
		
	}
} // ArchRivalsMenuCommands
