// Stand-in for Android's android.content.BroadcastReceiver: receives broadcast intents on the UI thread.
using System;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	[Register ("android/content/BroadcastReceiver", DoNotGenerateAcw = true)]
	public abstract partial class BroadcastReceiver : Java.Lang.Object
	{
		protected BroadcastReceiver () { }

		protected BroadcastReceiver (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract void OnReceive (Context context, Intent intent);

		public Result ResultCode { get; set; }

		public string ResultData { get; set; }

		public void SetResult (Result code, string data, Bundle extras)
		{
			ResultCode = code;
			ResultData = data;
		}
	}
}
