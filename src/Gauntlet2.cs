/*
 * Runs the Gauntlet II ROM set through Gauntlet under its own game name.
 */
using UnityEngine;


class Gauntlet2 : Gauntlet
{
	public Gauntlet2()
	{
		GameName = "gaunt2";
		GameSelector = GameType.Gauntlet2;
	}


	void OnDestroy()
	{
		DisposeCore();
		base.OnDestroy();
	}
}
