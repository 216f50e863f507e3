// Stand-in for Android's android.widget.PopupMenu: a shown popup menu is kept for the host, which picks an item from it.
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
	[Register ("android/widget/PopupMenu", DoNotGenerateAcw = true)]
	public partial class PopupMenu : Java.Lang.Object
	{
		readonly MenuBuilder menu = new MenuBuilder ();

		/// <summary>The popup menu on screen, null when none is (the host shows it and picks from it).</summary>
		internal static PopupMenu Showing;

		public PopupMenu (Context context, View anchor) { Anchor = anchor; }

		internal View Anchor { get; }
		public IMenu Menu => menu;

		public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

		public void Show () => Showing = this;

		public void Dismiss ()
		{
			if (Showing == this)
				Showing = null;
		}

		/// <summary>Picking an item closes the menu and raises MenuItemClick.</summary>
		internal bool PerformItemClick (IMenuItem item)
		{
			Dismiss ();
			if (MenuItemClick == null)
				return false;
			var e = new MenuItemClickEventArgs (true, item);
			MenuItemClick (this, e);
			return e.Handled;
		}

		public partial class MenuItemClickEventArgs : EventArgs
		{
			public MenuItemClickEventArgs (bool handled, IMenuItem item) { Handled = handled; Item = item; }
			public bool Handled { get; set; }
			public IMenuItem Item { get; }
		}
	}
}
