/*
 * Holds a System.Threading.Timer that starts on construction: the callback gets p after
 * totalMilliseconds, then again every infinite milliseconds.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.Widget;
using System.Threading;

namespace Cybebex
{
    public class MTimer
    {
        
        /// <summary>
        /// Kept in a field so the timer stays referenced as long as the MTimer is.
        /// </summary>
        System.Threading.Timer t;

        public MTimer(TimerCallback timerCallback, object p, long totalMilliseconds, int infinite)
        {
            t = new System.Threading.Timer(timerCallback, p, totalMilliseconds, infinite);
        }
    }

   
}
