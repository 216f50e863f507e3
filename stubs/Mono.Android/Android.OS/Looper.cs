// Stand-in for Android's android.os.Looper: the main looper is one UI thread that runs queued actions in due order.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.Runtime;

namespace Android.OS
{
	[Register ("android/os/Looper", DoNotGenerateAcw = true)]
	public sealed partial class Looper : Java.Lang.Object
	{
		internal Looper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		Looper () { }

		static readonly object gate = new object ();
		static readonly List<(long Due, long Seq, Action Action)> queue = new List<(long, long, Action)> ();
		static readonly Stopwatch clock = Stopwatch.StartNew ();
		static System.Threading.Thread uiThread;
		static long seq;
		static bool busy;
		static Looper main;

		public static Looper MainLooper {
			get {
				lock (gate)
					return main ??= new Looper ();
			}
		}

		/// <summary>Milliseconds since the loop's clock started (SystemClock.uptimeMillis).</summary>
		internal static long Now => clock.ElapsedMilliseconds;

		internal static bool IsMainThread => System.Threading.Thread.CurrentThread == uiThread;

		/// <summary>Queues an action on the UI thread, after the actions already due.</summary>
		internal static void PostToMain (Action action, long delayMillis = 0)
		{
			lock (gate) {
				if (uiThread == null) {
					uiThread = new System.Threading.Thread (Loop) { IsBackground = true, Name = "main" };
					uiThread.Start ();
				}
				queue.Add ((Now + Math.Max (0, delayMillis), ++seq, action));
				Monitor.PulseAll (gate);
			}
		}

		/// <summary>Runs the action on the UI thread and waits for it (directly when already there).</summary>
		internal static void RunOnMain (Action action)
		{
			if (IsMainThread) {
				action ();
				return;
			}
			System.Exception error = null;
			using (var done = new ManualResetEventSlim ()) {
				PostToMain (() => {
					try { action (); } catch (System.Exception e) { error = e; } finally { done.Set (); }
				});
				done.Wait ();
			}
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (error).Throw ();
		}

		/// <summary>
		/// Waits until no action runs and none is due within the settle time, or the timeout passes; false on timeout.
		/// </summary>
		internal static bool WaitIdle (int timeoutMillis, int settleMillis)
		{
			long end = Now + timeoutMillis;
			lock (gate) {
				while (busy || queue.Exists (q => q.Due <= Now + settleMillis)) {
					long left = end - Now;
					if (left <= 0)
						return false;
					Monitor.Wait (gate, (int) Math.Min (left, 20));
				}
				return true;
			}
		}

		static void Loop ()
		{
			while (true) {
				Action next;
				lock (gate) {
					busy = false;
					Monitor.PulseAll (gate);
					while (true) {
						int i = -1;
						for (int k = 0; k < queue.Count; k++)
							if (i < 0 || queue [k].Due < queue [i].Due || (queue [k].Due == queue [i].Due && queue [k].Seq < queue [i].Seq))
								i = k;
						long wait = i < 0 ? Timeout.Infinite : queue [i].Due - Now;
						if (i >= 0 && wait <= 0) {
							next = queue [i].Action;
							queue.RemoveAt (i);
							busy = true;
							break;
						}
						Monitor.Wait (gate, (int) wait);
					}
				}
				try {
					next ();
				} catch (System.Exception e) {
					Android.Runtime.AndroidEnvironment.Raise (e);
				}
			}
		}
	}
}
