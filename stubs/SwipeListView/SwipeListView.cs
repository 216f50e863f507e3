// Stand-in for the SwipeListView library: a ListView whose rows the user swipes open to show their back view.
// OpenAnimate / CloseAnimate / CloseOpenedItems keep which rows are open and raise the start events; a row tap is
// a front-view click, as in the library.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace FortySevenDeg.SwipeListView
{
	public enum SwipeListViewSwipeMode { Default = -1, None = 0, Both = 1, Right = 2, Left = 3 }

	public delegate int SwipeListViewOnChangeSwipeModeHandler (int position);

	public class SwipeListViewClickedEventArgs : EventArgs
	{
		public SwipeListViewClickedEventArgs (int position) { Position = position; }
		public int Position { get; }
	}

	public class SwipeListViewOpenStartedEventArgs : EventArgs
	{
		public SwipeListViewOpenStartedEventArgs (int position, bool right)
		{
			Position = position;
			Right = right;
		}
		public int Position { get; }
		public bool Right { get; }
	}

	public class SwipeListViewCloseStartedEventArgs : EventArgs
	{
		public SwipeListViewCloseStartedEventArgs (int position, bool right)
		{
			Position = position;
			Right = right;
		}
		public int Position { get; }
		public bool Right { get; }
	}

	public class SwipeListViewDismissedEventArgs : EventArgs
	{
		public SwipeListViewDismissedEventArgs (int[] reverseSortedPositions) { ReverseSortedPositions = reverseSortedPositions; }
		public int[] ReverseSortedPositions { get; }
	}

	[Register ("com/fortysevendeg/swipelistview/SwipeListView", DoNotGenerateAcw = true)]
	public partial class SwipeListView : Android.Widget.ListView
	{
		readonly List<int> opened = new List<int> ();
		float offsetLeft, offsetRight;

		public SwipeListView (Context context) : base (context) { }

		public event EventHandler<SwipeListViewClickedEventArgs> FrontViewClicked;
		public event EventHandler<SwipeListViewClickedEventArgs> BackViewClicked;
		public event EventHandler<SwipeListViewOpenStartedEventArgs> ItemOpenStarted;
		public event EventHandler<SwipeListViewCloseStartedEventArgs> ItemCloseStarted;
		public event EventHandler LastItemListed;

		public SwipeListViewOnChangeSwipeModeHandler ChangeSwipeModeEvent { get; set; }

		public void SetOffsetLeft (float offset) => offsetLeft = offset;

		public void SetOffsetRight (float offset) => offsetRight = offset;

		public void Recycle (View convertView, int position) { }

		public override bool PerformItemClick (View view, int position, long id)
		{
			FrontViewClicked?.Invoke (this, new SwipeListViewClickedEventArgs (position));
			return true;
		}

		/// <summary>Swipes a row open (to the right), unless its swipe mode is None.</summary>
		public void OpenAnimate (int position)
		{
			if (opened.Contains (position) || ChangeSwipeModeEvent?.Invoke (position) == (int) SwipeListViewSwipeMode.None)
				return;
			ItemOpenStarted?.Invoke (this, new SwipeListViewOpenStartedEventArgs (position, true));
			opened.Add (position);
		}

		public void CloseAnimate (int position)
		{
			if (!opened.Remove (position))
				return;
			ItemCloseStarted?.Invoke (this, new SwipeListViewCloseStartedEventArgs (position, true));
		}

		public void CloseOpenedItems ()
		{
			foreach (int position in opened.ToList ())
				CloseAnimate (position);
		}
	}
}

namespace FortySevenDeg.SwipeListViewLib { internal static class NamespaceMarker { } }
namespace FortySevenDeg.SwipeListViewNamespace { internal static class NamespaceMarker { } }
