/// <summary>
/// The three modes analytics can run in: TEST, STAGING, RELEASE.
/// </summary>
public enum AnalyticsMode
{
	TEST,
	STAGING,
	RELEASE
}
