using System;
using UnityEngine;

// Token: 0x02000191 RID: 401
[Serializable]
public class GamesListItem
{
	/// <summary>
	/// Names default to empty strings so list entries with no data still compare and display
	/// without null checks.
	/// </summary>
	public GamesListItem()
	{
		gameName = "";
		machineName = "";
		// An entry may have no animated frame; display code must allow for null.
		animatedFrame = null;
	}

	// Token: 0x04001382 RID: 4994
	public string gameName;

	// Token: 0x04001383 RID: 4995
	public string machineName;

	// Token: 0x04001384 RID: 4996
	public GameObject animatedFrame;

} // GamesListItem
