using System;
using UnityEngine;

/// <summary>
/// The confirm popup: OK runs its action, cancel runs its cancel action.
/// </summary>
public class PopupUI : MonoBehaviour
{
	public static PopupUI instance;

	public void ShowOKCancelPopup(string title, string body, string okText, string cancelText, string okSound, string cancelSound, string icon, int style, Action onOK, Action onCancel, Action onOKLandscape, Action onCancelLandscape)
	{
	}
}
