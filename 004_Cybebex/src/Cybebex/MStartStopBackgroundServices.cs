/*
 * Implements IStartStopBackgroundServices by handing the background service check to a worker
 * thread.
 */
using TeltaLix;

using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;

using FortySevenDeg.SwipeListViewNamespace;
using Java.Lang;
using GeoJSON.Net;
using GeoJSON.Net.Geometry;
using Android.Support.Design.Widget;
using Android.Graphics.Drawables;

using GartaTec;

namespace Cybebex
{
    public class MStartStopBackgroundServices : IStartStopBackgroundServices
    {
        

        public MStartStopBackgroundServices()
        {
        }

        #region IStartStopBackgroundServices

        public void CheckServicesStartStop()
        {
           
            // The check runs off the calling thread through MThreadPool under the label
            // CheckServicesStartStop, so the caller returns before the check completes; the three
            // false flags go to BackgroundServiceHelper unchanged.
            MThreadPool.QueueUserWorkItem(() => {
                BackgroundServiceHelper.CheckServicesStartStop(false, false,false);
            }, "CheckServicesStartStop", 50000);

        }

        #endregion
    }
}
