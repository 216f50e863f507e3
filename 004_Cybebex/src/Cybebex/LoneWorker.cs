/*
 * Opens one of the lone-worker screens from a view value. The value is mapped to a class name,
 * which is resolved by reflection. An activity is found to launch from: the main activity first,
 * then the application context. For the session screen, four positional parameters are copied into
 * the activity's static fields before the intent is started, so the new activity can read them as
 * it starts.
 */
using System;
using System.Collections.Generic;
using Cybebex;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;    
using Android.Telephony;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Provider;
using Android.Net;
using System.Net.Http;
using Android.Graphics.Drawables;
using static TeltaLix.MobComm;
using Android.Net.Wifi;
using TeltaLix;
using AlleDor;

namespace Cybebex
{
    public static partial class StorageHelper
    {
    }

    public static class MStartView
    {

        public static void Show(TeltaLix.MViews view, List<object> parameters, string title = "", bool fullscreen = true)
        {
            // The session view maps to its activity; any other value keeps "MainActivity".
            string classname = "MainActivity";
            switch (view)
            {
                case TeltaLix.MViews.LoneWorkerMain:
                    classname = "LoneWorker";
                    break;
                case TeltaLix.MViews.LoneWorkerSession:
                    classname = "AlleDor.LoneWorkerSession";
                    break;
                    
            }
            // Application.Context is only usable when it is itself an Activity; otherwise the cast
            // yields null and the method returns without starting anything or reporting it.
            Activity currentActivity = AndroidHelpers.mainactivity;
            if (currentActivity == null)
            {
                currentActivity = Android.App.Application.Context as Activity;
            }

            if (currentActivity == null)
            {
                return;
            }


            object o = null;
            // Type.GetType with a name that is not assembly-qualified searches only the calling
            // assembly and mscorlib. When it returns null, nothing is started and no error is
            // raised.
            Type t = Type.GetType(classname);
            if (t != null)
            {
                // The instance gives the intent its type; the session fields are static, set here
                // before the activity starts.
                o = Activator.CreateInstance(t);
                Intent myIntent = new Intent(currentActivity, o.GetType());
                if (o is LoneWorkerSession)
                {                
                        // parameters must hold at least four items in this order: a UserStatus,
                        // then hours, minutes and check-in minutes as boxed ints. Fewer items
                        // throw ArgumentOutOfRangeException, and a wrong type throws
                        // InvalidCastException.
                        LoneWorkerSession.us = (UserStatus)parameters[0];
                        LoneWorkerSession.SessionHours = (int)parameters[1];
                        LoneWorkerSession.SessionMinutes = (int)parameters[2];
                        LoneWorkerSession.SessionCheckinMinutes = (int)parameters[3];
                }
                currentActivity.StartActivity(myIntent);
            }
        }

    }
}
