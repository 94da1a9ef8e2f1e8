using System;

/// <summary>
/// Reads a FrequencyEnum from its name in the feed's definitions.
/// </summary>
public static class FrequencyEnumExtension
{
	/// <summary>
	/// None, Once or Repeat, in any case; anything else, or nothing, is None.
	/// </summary>
	public static FrequencyEnum FromString(string value)
	{
		FrequencyEnum frequency;
		return Enum.TryParse(value, true, out frequency) && Enum.IsDefined(typeof(FrequencyEnum), frequency) ? frequency : FrequencyEnum.None;
	}
}
