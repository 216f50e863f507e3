// Stand-in for Android's android.view.Menu, MenuItem, MenuInflater, ShowAsAction and the menu builder as the options
// menu uses them.
// MINIMAL-DECL: owned by views (this whole file; the views area's Menu.cs and Enums.cs win at merge)
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Views
{
	public partial interface IMenu : IJavaObject
	{
		IMenuItem Add (int groupId, int itemId, int order, string title);
		IMenuItem Add (int groupId, int itemId, int order, int titleRes);
		IMenuItem GetItem (int index);
		int Size ();
		void RemoveItem (int id);
	}

	public partial interface IMenuItem : IJavaObject
	{
		int ItemId { get; }
		int GroupId { get; }
		Java.Lang.ICharSequence TitleFormatted { get; }
		IMenuItem SetTitle (string title);
		IMenuItem SetIcon (Drawable icon);
		IMenuItem SetIcon (int iconRes);
		IMenuItem SetVisible (bool visible);
		void SetShowAsAction (ShowAsAction actionEnum);
	}

	[Register ("android/view/MenuInflater", DoNotGenerateAcw = true)]
	public partial class MenuInflater : Java.Lang.Object
	{
		public MenuInflater (Context context) { }
	}

	internal sealed partial class MenuBuilder : Java.Lang.Object, IMenu
	{
		readonly List<MenuItemImpl> items = new List<MenuItemImpl> ();
		internal IReadOnlyList<IMenuItem> Items => items;
		public IMenuItem Add (int groupId, int itemId, int order, string title) { var i = new MenuItemImpl (groupId, itemId, order, title); items.Add (i); return i; }
		public IMenuItem Add (int groupId, int itemId, int order, int titleRes) => Add (groupId, itemId, order, "");
		public IMenuItem GetItem (int index) => items [index];
		public int Size () => items.Count;
		public void RemoveItem (int id) { }
	}

	internal sealed partial class MenuItemImpl : Java.Lang.Object, IMenuItem
	{
		internal MenuItemImpl (int groupId, int itemId, int order, string title) { GroupId = groupId; ItemId = itemId; Title = title; }
		public int ItemId { get; }
		public int GroupId { get; }
		internal string Title { get; }
		public Java.Lang.ICharSequence TitleFormatted => null;
		internal bool IsVisible { get; private set; } = true;
		public IMenuItem SetTitle (string title) => this;
		public IMenuItem SetIcon (Drawable icon) => this;
		public IMenuItem SetIcon (int iconRes) => this;
		public IMenuItem SetVisible (bool visible) { IsVisible = visible; return this; }
		public void SetShowAsAction (ShowAsAction actionEnum) { }
	}

	[Flags]
	public enum ShowAsAction
	{
		Never = 0,
		IfRoom = 1,
		Always = 2,
	}
}
