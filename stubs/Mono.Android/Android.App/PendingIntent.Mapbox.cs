// Stand-in for Android's android.app.PendingIntent: declared here only for the Mapbox binding's signatures.
// MINIMAL-DECL: owned by app
namespace Android.App
{
	public partial class PendingIntent : Java.Lang.Object
	{
	}
}
