using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts.
/// </summary>
public static class CSharpUtils
{
	/// <summary>
	/// The controls hidden by name, kept so that they can be shown again.
	/// </summary>
	private static Dictionary<string, GameObject> msHiddenControls = new Dictionary<string, GameObject>();

	public static void HideCustomControls(string controlName, bool hide)
	{
		GameObject control = GameObject.Find(controlName);
		if (control == null)
			msHiddenControls.TryGetValue(controlName, out control);
		if (control == null)
			return;
		if (hide)
			msHiddenControls[controlName] = control;
		else
			msHiddenControls.Remove(controlName);
		control.SetActive(!hide);
	}
}
