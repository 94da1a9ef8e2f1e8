/*
 * Serializable record of a game name, machine name and animated frame, starting blank with no
 * frame.
 */
using System;
using UnityEngine;

[Serializable]
public class GamesListItem
{
	public GamesListItem()
	{
		gameName = "";
		machineName = "";
		animatedFrame = null;
	}

	public string gameName;

	public string machineName;

	public GameObject animatedFrame;

} // GamesListItem
