using UnityEngine;

/// <summary>
/// The arrow drawn from the cue ball while a shot is aimed: pulling back points it the other way
/// and makes it longer.
/// </summary>
public class Arrow : MonoBehaviour
{
	/// <summary>
	/// The aim on the table, pointing where the ball will go; its length is how far it was pulled.
	/// </summary>
	public Vector3 aim;

	public void Show(Vector3 at)
	{
		aim = Vector3.zero;
		transform.position = at;
		gameObject.SetActive(true);
	}

	// A drag on the screen pulls the arrow back: screen x and y become the table's x and z.
	public void Pull(Vector3 screenDelta)
	{
		aim = aim - new Vector3(screenDelta.x, 0f, screenDelta.y);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
