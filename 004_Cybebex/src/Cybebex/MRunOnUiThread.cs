/*
 * Posts actions to the Android UI thread through an Activity's RunOnUiThread, logging the start,
 * stop and any exception of each action under a description. A null target falls back to the main
 * activity, then to the application context cast to Activity. Run returns without waiting; RunSync
 * blocks the caller until the action finishes or its timeout passes. Exceptions from the action
 * are logged and never rethrown.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using System.Threading;

namespace Cybebex
{
    //Class to perform call to the UI Thread on the main activity
    static public class MRunOnUiThread
    {
        /// <summary>
        /// Start, Stop and Error only write log entries, and only when dolog is true.
        /// </summary>
        static public void Start(string threadname, bool dolog = true)
        {
            if (dolog)
            Logging.WriteLogEntry("MRunOnUiThread Start " + threadname);
        }

        static public void Stop(string threadname, bool dolog = true)
        {
            if (dolog)
            Logging.WriteLogEntry("MRunOnUiThread Stop " + threadname);
        }

        static public void Error(Exception ex, string threadname, bool dolog = true)
        {
            if (dolog)
            Logging.WriteLogEntry(ex, "MThreadPool Error " + threadname);
        }

        static public void Run(Activity activity, Action a, string desc, bool dolog = true)
        {
            // A destroyed activity is replaced like a null one; the Context overload at the end
            // lacks this check.
            if (activity == null || activity.IsDestroyed)
                activity = AndroidHelpers.mainactivity;

            if (activity == null )
                activity = (Activity)Android.App.Application.Context;

            {
                // When called on the UI thread the action runs at once; otherwise it is queued and
                // runs after Run has returned.
                activity.RunOnUiThread(delegate
                {
                    try
                    {
                        MRunOnUiThread.Start(desc, dolog);
                        a();
                        MRunOnUiThread.Stop(desc, dolog);
                    }
                    catch (Exception ex)
                    {
                        MRunOnUiThread.Error(ex, desc, dolog);
                    }
                });
            }
        }

        static public void RunSync(Context activity, Action a, string desc, int timeout= 5000)
        {
            // The UI delegate sets this after the action, even if it threw, ending the wait at the
            // bottom; with the default 5000 ms the caller blocks at most 5 s and may return while
            // the action is still queued or running, and a call from the UI thread runs the action
            // immediately, so it does not wait on itself.
            ManualResetEvent mre_ui = new ManualResetEvent(false);

            if (activity == null)
                activity = AndroidHelpers.mainactivity;

            if (activity == null)
                activity = (Activity)Android.App.Application.Context;

            ((Activity)activity).RunOnUiThread(delegate
            {
                try
                {
                    MRunOnUiThread.Start(desc);
                    a();
                    MRunOnUiThread.Stop(desc);
                }
                catch (Exception ex)
                {
                    MRunOnUiThread.Error(ex, desc);
                }

                mre_ui.Set();
            });

            //wait for safety but do not hang on this
            mre_ui.WaitOne(timeout);
        }

        /// <summary>
        /// An Activity-typed argument binds to the Activity overload above; this one, with no
        /// destroyed-activity check and no dolog, serves Context-typed arguments.
        /// </summary>
        static public void Run(Context activity, Action a, string desc)
        {
            if (activity == null)
                activity = AndroidHelpers.mainactivity;

            if (activity == null )
                activity = (Activity)Android.App.Application.Context;

            {
                ((Activity)activity).RunOnUiThread(delegate
                {
                    try
                    {
                        MRunOnUiThread.Start(desc);
                        a();
                        MRunOnUiThread.Stop(desc);
                    }
                    catch (Exception ex)
                    {
                        MRunOnUiThread.Error(ex, desc);
                    }
                });
            }
        }
    }
}
