/*
 * Tracks whether the app is in the foreground by counting activity starts and stops across the
 * whole application. Each OnActivityStarted adds one to appstopped and each OnActivityStopped
 * removes one. When the count falls to zero or below, the socket server and the server connection
 * are closed, the app is marked as in the background, and settings are stored. A stop of FormInput
 * or HuntGroups skips closing and only stores settings. OnActivityResumed reverses the background
 * state when at most one activity is started. The other callbacks only log.
 */
using System;
using Java.Lang;
using Android.Content;
using Android.Widget;
using Android.Runtime;

using Android.OS;
using System.Net.Sockets;
using Cybebex;
using Android.App;

using GartaTec;
using static TeltaLix.MobComm;
using Newtonsoft.Json;

using Android.Graphics;
using Android.Views;


using System.Threading;  


namespace AlleDor
{
	public class MyActivityLifecycleCallbacks : Java.Lang.Object, Android.App.Application.IActivityLifecycleCallbacks
	{
		public static int mainactivitycounter = 0;
		public static int otheractivitycounter = 0;


		/// <summary>
		/// Not read in the code shown; left as it stands.
		/// </summary>
		public static int onstoptime = 3000;

		/// <summary>
		/// Number of activities started but not yet stopped. Despite its name, zero or below means
		/// the app has left the foreground.
		/// </summary>
		public static int appstopped = 0;

		public static Timer timer;


		/// <summary>
		/// Starts and stops both change the shared counter, so they must arrive in pairs for the
		/// count to stay true.
		/// </summary>
		public static void UpdateActivityCounter(string classname, bool open)
		{
			string currentclassname = MyActivityLifecycleCallbacks.getClassName (classname);

			// Every activity other than MainActivity refreshes the logo. A null name also takes
			// the else branch.
			if (currentclassname != null && !currentclassname.Equals ("MainActivity")) {
				MainActivityHelper.SetLogo ();
			} else {
				Cybebex.Logging.WriteLogEntry (currentclassname, (int)Cybebex.Logging.LogType.EVENT, true);
			}

			if (open) {
				Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks Open "+currentclassname, (int)Cybebex.Logging.LogType.EVENT, true);

				MyActivityLifecycleCallbacks.appstopped += 1;
				// Any pending timer is disposed on every start and stop, so no earlier timer
				// outlives a change in the count.
				if (MyActivityLifecycleCallbacks.timer != null) {
					MyActivityLifecycleCallbacks.timer.Dispose();
					MyActivityLifecycleCallbacks.timer = null;
				}

			} else {
				Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks Stop "+currentclassname, (int)Cybebex.Logging.LogType.EVENT, true);			

				MyActivityLifecycleCallbacks.appstopped -= 1;
				if (MyActivityLifecycleCallbacks.timer != null) {
					MyActivityLifecycleCallbacks.timer.Dispose();
					MyActivityLifecycleCallbacks.timer = null;
				}
				if (MyActivityLifecycleCallbacks.appstopped <= 0) {					

					// When one of these two screens is the last one to stop, the connections stay
					// open.
					if( currentclassname.Equals("FormInput")  || currentclassname.Equals("HuntGroups") ){
						Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks "+"appstopped < 0 ignore", (int)Cybebex.Logging.LogType.EVENT, true);
					} else {
						Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks "+"appstopped < 0 start timer", (int)Cybebex.Logging.LogType.EVENT, true);

						string sockerserverout = string.Empty;
						MainActivityHelper.StopSocketServer (ref sockerserverout);

						// The counter is reset to zero so a surplus stop cannot leave it negative
						// for the next start.
						MyActivityLifecycleCallbacks.appstopped = 0;
						ConfClass.inbackgroundstate = true;
						MainActivityHelper.CloseServerConnection ();
					}
					// Settings are stored on every drop to zero or below, whether or not the
					// connections were closed.
					Cybebex.AppSettings.StoreSettings (ConfClass.osid, true);
				}
			}
			Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks ****************** AppstopCounter ********************", (int)Cybebex.Logging.LogType.EVENT, true);
			Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks *                 " + MyActivityLifecycleCallbacks.appstopped + "******************", (int)Cybebex.Logging.LogType.EVENT, true);
			Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks ******************************************************", (int)Cybebex.Logging.LogType.EVENT, true);
		}


		/// <summary>
		/// Returns the text after the last dot: ".MainActivity" gives "MainActivity", a name
		/// without a dot gives "", and a null or blank name gives null.
		/// </summary>
		public static string getClassName(string wholename)
		{
			if (string.IsNullOrWhiteSpace (wholename)) {
				return null;
			} 
			Int32 pos = wholename.LastIndexOf(".",StringComparison.CurrentCulture);

			if (pos == -1) {
				return "";
			} 
			return wholename.Substring (pos + 1);
		}



		public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState)
		{
			Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks OnActivityCreated "+activity.ComponentName.ShortClassName, (int)Cybebex.Logging.LogType.EVENT, true);
		}
		public void OnActivityDestroyed(Activity activity)
		{
			Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks OnActivityDestroyed "+activity.ComponentName.ShortClassName, (int)Cybebex.Logging.LogType.EVENT, true);
		}
		public void OnActivityPaused(Activity activity)
		{
			Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks OnActivityPaused "+activity.ComponentName.ShortClassName, (int)Cybebex.Logging.LogType.EVENT, true);
		}
		public void OnActivityResumed(Activity activity)
		{
			Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks OnActivityResumed "+activity.ComponentName.ShortClassName, (int)Cybebex.Logging.LogType.EVENT, true);

			// When switching screens, Android resumes the new activity before stopping the old
			// one, so the count is 2 and this is skipped. It runs when a single activity comes up,
			// for example when returning from the background (0 to 1).
			if (appstopped < 2 ){
				ConfClass.inbackgroundstate = false;

				Server.CheckSocketServerOnResume ();

                // Services are checked only once the background service binder exists.
                if(AndroidHelpers.binder != null )
                {
					BackgroundServiceHelper.CheckServicesStartStop (false, true, false);
				}
			}
		}

		public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState)
		{
			Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks OnActivitySaveInstanceState "+activity.ComponentName.ShortClassName, (int)Cybebex.Logging.LogType.EVENT, true);

		}
		public void OnActivityStarted(Activity activity)
		{
			MyActivityLifecycleCallbacks.UpdateActivityCounter (activity.ComponentName.ShortClassName, true);

			Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks OnActivityStarted "+activity.ComponentName.ShortClassName, (int)Cybebex.Logging.LogType.EVENT, true);
		}
		public void OnActivityStopped(Activity activity)
		{
			MyActivityLifecycleCallbacks.UpdateActivityCounter (activity.ComponentName.ShortClassName, false);

			Cybebex.Logging.WriteLogEntry ("MyActivityLifecycleCallbacks OnActivityStopped "+activity.ComponentName.ShortClassName, (int)Cybebex.Logging.LogType.EVENT, true);

		}

	}
}
