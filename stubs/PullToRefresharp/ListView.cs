// Stand-in for the PullToRefresharp library: a ListView that raises RefreshActivated when pulled down (by the
// host) and stops refreshing when the app calls OnRefreshCompleted.
using System;
using Android.Content;
using Android.Runtime;

namespace PullToRefresharp.Android.Views
{
	public interface IPullToRefresharpView
	{
		event EventHandler RefreshActivated;
		void OnRefreshCompleted ();
	}
}

namespace PullToRefresharp.Android.Widget
{
	[Register ("pulltorefresharp/android/widget/ListView", DoNotGenerateAcw = true)]
	public partial class ListView : global::Android.Widget.ListView, PullToRefresharp.Android.Views.IPullToRefresharpView
	{
		public ListView (Context context) : base (context) { }

		public event EventHandler RefreshActivated;

		internal bool IsRefreshing { get; private set; }

		/// <summary>The user pulls the list down.</summary>
		internal void Pull ()
		{
			IsRefreshing = true;
			RefreshActivated?.Invoke (this, EventArgs.Empty);
		}

		public void OnRefreshCompleted () => IsRefreshing = false;
	}
}
