using System;
using UnityEngine;

/// <summary>
/// The confirm popup: OK runs its action, cancel runs its cancel action; the landscape ones where
/// the screen is wider than high.
/// </summary>
public class PopupUI : MonoBehaviour
{
	public static PopupUI instance;

	private bool mShowing;
	private Action mOnOK;
	private Action mOnCancel;

	void Awake()
	{
		instance = this;
	}

	public void ShowOKCancelPopup(string title, string body, string okText, string cancelText, string okSound, string cancelSound, string icon, int style, Action onOK, Action onCancel, Action onOKLandscape, Action onCancelLandscape)
	{
		bool landscape = Screen.width > Screen.height;
		mOnOK = landscape ? onOKLandscape : onOK;
		mOnCancel = landscape ? onCancelLandscape : onCancel;
		mShowing = true;
		Debug.Log("Popup: OK or Cancel");
	}

	public void OnOK()
	{
		Close(mOnOK);
	}

	public void OnCancel()
	{
		Close(mOnCancel);
	}

	private void Close(Action action)
	{
		if (!mShowing)
			return;
		mShowing = false;
		mOnOK = mOnCancel = null;
		if (action != null)
			action();
	}
}
