// Stand-in for Android's android.app.ActionBar: title, subtitle, icons and navigation tabs; selecting a tab tells the
// tab listeners (unselected, then selected or reselected) with a fragment transaction that is committed afterwards.
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	[Register ("android/app/ActionBar", DoNotGenerateAcw = true)]
	public partial class ActionBar : Java.Lang.Object
	{
		readonly Activity activity;
		readonly List<Tab> tabs = new List<Tab> ();

		internal ActionBar (Activity activity) { this.activity = activity; }

		public string Title { get; set; }

		public string Subtitle { get; set; }

		public ActionBarNavigationMode NavigationMode { get; set; }

		public int TabCount => tabs.Count;

		public Tab SelectedTab => selected;

		Tab selected;

		public Tab NewTab () => new Tab (this);

		public Tab GetTabAt (int index) => index >= 0 && index < tabs.Count ? tabs [index] : null;

		public void AddTab (Tab tab) => AddTab (tab, tabs.Count == 0);

		public void AddTab (Tab tab, bool setSelected)
		{
			tab.Position = tabs.Count;
			tabs.Add (tab);
			if (setSelected)
				SelectTab (tab);
		}

		public void RemoveAllTabs ()
		{
			tabs.Clear ();
			selected = null;
		}

		public void SelectTab (Tab tab)
		{
			var ft = activity.FragmentManager.BeginTransaction ();
			if (selected == tab) {
				tab?.Listener?.OnTabReselected (tab, ft);
			} else {
				var old = selected;
				selected = tab;
				old?.Listener?.OnTabUnselected (old, ft);
				tab?.Listener?.OnTabSelected (tab, ft);
			}
			if (!ft.IsEmpty)
				ft.Commit ();
		}

		public void SetDisplayShowTitleEnabled (bool showTitle) { }

		public void SetHomeButtonEnabled (bool enabled) { }

		public void SetIcon (int resId) { }

		public void SetIcon (Drawable icon) { }

		public void SetLogo (int resId) { }

		public void SetBackgroundDrawable (Drawable d) { }

		[Register ("android/app/ActionBar$Tab", DoNotGenerateAcw = true)]
		public partial class Tab : Java.Lang.Object
		{
			internal ITabListener Listener;

			internal Tab (ActionBar bar) { }

			public int Position { get; internal set; } = -1;

			public Java.Lang.Object Tag { get; private set; }

			public View CustomView { get; private set; }

			public Tab SetTag (Java.Lang.Object tag) { Tag = tag; return this; }

			public Tab SetCustomView (View view) { CustomView = view; return this; }

			public Tab SetTabListener (ITabListener listener) { Listener = listener; return this; }
		}

		[Register ("android/app/ActionBar$TabListener", "", "Android.App.ActionBar/ITabListenerInvoker")]
		public partial interface ITabListener : IJavaObject
		{
			void OnTabReselected (Tab tab, FragmentTransaction ft);
			void OnTabSelected (Tab tab, FragmentTransaction ft);
			void OnTabUnselected (Tab tab, FragmentTransaction ft);
		}

		public partial class TabSelectedEventArgs : EventArgs
		{
			public TabSelectedEventArgs (FragmentTransaction ft) { Ft = ft; }

			public FragmentTransaction Ft { get; }
		}
	}

	public enum ActionBarNavigationMode
	{
		Standard = 0,
		Tabs = 2,
	}
}
