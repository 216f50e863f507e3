// MINIMAL-DECL: owned by app (the whole file). Stand-in for the app's resource table (contract point 5), declared here only so the views area builds before the merge.
namespace Android.Content.Res
{
	// MINIMAL-DECL: owned by app
	internal static partial class ResourceTable
	{
		internal static int Id (string type, string name) => 0;
		internal static string NameOf (int id) => null;
		internal static string TypeOf (int id) => null;
		internal static string LayoutFile (int id) => null;
		internal static string StringValue (int id) => null;
	}

	// MINIMAL-DECL: owned by app
	public partial class Resources : Java.Lang.Object
	{
	}

	// MINIMAL-DECL: owned by app
	public partial class AssetManager : Java.Lang.Object
	{
	}
}
