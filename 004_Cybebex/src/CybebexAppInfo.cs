
/// <summary>
/// Build facts of this app variant. In the global namespace because files of every namespace
/// use it (DemoDownLoadActivity imports none of the app's namespaces).
/// </summary>
public static class CybebexAppInfo
{
	/// <summary>
	/// 0 is the standard app; other ids are branded variants.
	/// </summary>
	public static readonly int AppId = 0;
	public static readonly string PackageName = "com.cybebex.nextg";
}
