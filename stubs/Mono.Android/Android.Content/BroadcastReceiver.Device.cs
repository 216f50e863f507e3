// MINIMAL-DECL: owned by app
// Stand-in for Android's android.content.BroadcastReceiver (declaration needed by the dialer until merge).
namespace Android.Content
{
	public abstract partial class BroadcastReceiver : Java.Lang.Object
	{
		public string ResultData { get; set; }
		public abstract void OnReceive (Context context, Intent intent);
	}
}
