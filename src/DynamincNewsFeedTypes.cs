/// <summary>
/// The links that the dynamic content and the news feed are read from.
/// </summary>
public class DynamincNewsFeedTypes
{
	private static DynamincNewsFeedTypes msInstance = new DynamincNewsFeedTypes();

	public static DynamincNewsFeedTypes Instance { get { return msInstance; } }

	public string moreWbLink = G.MoreWbDefaultUrlLink;
	public string newsFeedLink;
}
