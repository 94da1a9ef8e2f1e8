/// <summary>
/// The links that the dynamic content and the news feed are read from, by default G's; the host
/// may point them at another server.
/// </summary>
public class DynamincNewsFeedTypes
{
	private static DynamincNewsFeedTypes msInstance = new DynamincNewsFeedTypes();

	public static DynamincNewsFeedTypes Instance { get { return msInstance; } }

	public string moreWbLink = G.MoreWbDefaultUrlLink;
	public string newsFeedLink = G.IsPaidVersion ? G.NewsFeedUrlPaid : G.NewsFeedUrlFree;
	public string dynamicContentLink = G.IsPaidVersion ? G.RemoteUrlPaid : G.RemoteUrlFree;
}
