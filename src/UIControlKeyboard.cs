using UnityEngine;

public class UIControlKeyboard : MonoBehaviour
{
	public void TakeFocus()
	{
	}
}
