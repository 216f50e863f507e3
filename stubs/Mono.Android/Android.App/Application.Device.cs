// MINIMAL-DECL: owned by app
// Stand-in for Android's android.app.Application (declaration needed by the device services until merge).
namespace Android.App
{
	public partial class Application : Android.Content.Context
	{
		public static Android.Content.Context Context { get; internal set; }
		internal static string StorageDir { get; set; }
	}
}
