/// <summary>
/// The resolution class of the device's screen.
/// </summary>
public enum RetinaResolutionType
{
	NonRetina,
	Retina
}
