/// <summary>
/// Small helpers shared by the scripts.
/// </summary>
public static class CSharpUtils
{
	public static void HideCustomControls(string controlName, bool hide)
	{
	}
}
