using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the balls that have been sunk: each ball's icon, a child named like the ball, comes up.
/// </summary>
public class PoolGui : MonoBehaviour
{
	public List<int> sunkBalls = new List<int>();

	public void ShowSunk(PoolBall ball)
	{
		sunkBalls.Add(ball.number);
		Transform icon = transform.Find(ball.name);
		if (icon != null)
			icon.gameObject.SetActive(true);
		Debug.Log("Pool gui: " + ball.name + " sunk, " + sunkBalls.Count + " in all");
	}

	public void ResetBalls()
	{
		sunkBalls.Clear();
		foreach (Transform icon in gameObject.GetComponentsInChildren<Transform>())
			if (icon != transform)
				icon.gameObject.SetActive(false);
	}
}
