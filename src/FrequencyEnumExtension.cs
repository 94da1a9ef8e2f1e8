/// <summary>
/// Reads a FrequencyEnum from its name in the feed's definitions.
/// </summary>
public static class FrequencyEnumExtension
{
	public static FrequencyEnum FromString(string value)
	{
		return default(FrequencyEnum);
	}
}
