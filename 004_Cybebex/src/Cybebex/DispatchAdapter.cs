using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Support.V4.Widget;
using TeltaLix;


namespace Cybebex
{
    /// <summary>
    /// Needed by some WCF-s. So that they can dispatch sth to the main-thread i.e. CALLCTINFO
    /// </summary>
    public class DispatchAdapter : IDispatchOnUIThread
    {
        public readonly Activity owner;

        public DispatchAdapter(Activity owner )
        {
        
            this.owner = owner;
        }

        /// <summary>
        /// RunOnUiThread runs the action at once if called on the UI thread and otherwise posts it,
        /// so the action may run later than this call returns.
        /// </summary>
        public void Invoke(Action action)
        {
            owner.RunOnUiThread(action);
        }
    }
}
