// MINIMAL-DECL: owned by app
// Stand-in for Android's android.content.Context (declaration needed by the device services until merge).
namespace Android.Content
{
	public abstract partial class Context : Java.Lang.Object
	{
		public virtual ContentResolver ContentResolver => null;
		public virtual Java.Lang.Object GetSystemService (string name) => null;
		public virtual void SendBroadcast (Intent intent) { }
		public virtual void SendOrderedBroadcast (Intent intent, string receiverPermission, BroadcastReceiver resultReceiver,
			Android.OS.Handler scheduler, Android.App.Result initialCode, string initialData, Android.OS.Bundle initialExtras) { }
	}

	public partial class ContentResolver : Java.Lang.Object
	{
		public Android.Database.ICursor Query (Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;
	}
}
