// Stand-in for Android's android.app.IntentService: each start runs OnHandleIntent on one worker thread, in order;
// the service stops itself when the work is done.
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	[Register ("android/app/IntentService", DoNotGenerateAcw = true)]
	public abstract partial class IntentService : Service
	{
		Task work = Task.CompletedTask;
		int pending;

		protected IntentService () { }

		protected IntentService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		protected abstract void OnHandleIntent (Intent intent);

		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			pending++;
			work = work.ContinueWith (_ => {
				try {
					OnHandleIntent (intent);
				} catch (System.Exception e) {
					Android.Runtime.AndroidEnvironment.Raise (e);
				} finally {
					Looper.PostToMain (() => {
						if (--pending == 0)
							StopSelf ();
					});
				}
			});
			return StartCommandResult.NotSticky;
		}

		public override IBinder OnBind (Intent intent) => null;
	}
}
