using UnityEngine;

public class UIControlKeyboard : MonoBehaviour
{
	/// <summary>
	/// The keyboard input object that has the input focus.
	/// </summary>
	public static UIControlKeyboard Focused { get; private set; }

	public void TakeFocus()
	{
		Focused = this;
	}
}
