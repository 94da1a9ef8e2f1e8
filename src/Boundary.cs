/// <summary>
/// Boundary has no fields or behaviour; its constructor is empty.
/// </summary>
public class Boundary
{
	public Boundary()
	{
		
	}
} // Boundary
