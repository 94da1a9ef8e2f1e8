/// <summary>
/// The kinds of message that Messager delivers.
/// </summary>
public enum Messaging
{
	TOUCH_GESTURE
}
