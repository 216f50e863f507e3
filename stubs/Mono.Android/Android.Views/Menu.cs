// Stand-in for Android's android.view.Menu, MenuItem and MenuInflater: menus keep their items for the host to show and pick.
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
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
		void RemoveGroup (int groupId);
		IMenuItem FindItem (int id);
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

	/// <summary>The menu that activities, popup menus and action bars fill (com.android.internal.view.menu.MenuBuilder).</summary>
	internal sealed partial class MenuBuilder : Java.Lang.Object, IMenu
	{
		readonly List<MenuItemImpl> items = new List<MenuItemImpl> ();

		/// <summary>The items in order, for the host to show and pick.</summary>
		internal IReadOnlyList<IMenuItem> Items => items;

		public IMenuItem Add (int groupId, int itemId, int order, string title) => AddItem (new MenuItemImpl (groupId, itemId, order, title));

		public IMenuItem Add (int groupId, int itemId, int order, int titleRes) => Add (groupId, itemId, order, Android.Content.Res.Resources.Instance.GetString (titleRes));

		MenuItemImpl AddItem (MenuItemImpl item)
		{
			int at = items.FindLastIndex (i => i.Order <= item.Order) + 1;
			items.Insert (at, item);
			return item;
		}

		public IMenuItem GetItem (int index) => items [index];
		public int Size () => items.Count;
		public void RemoveItem (int id) => items.RemoveAll (i => i.ItemId == id);
		public void RemoveGroup (int groupId) => items.RemoveAll (i => i.GroupId == groupId);
		public IMenuItem FindItem (int id) => items.Find (i => i.ItemId == id);
	}

	internal sealed partial class MenuItemImpl : Java.Lang.Object, IMenuItem
	{
		string title;

		internal MenuItemImpl (int groupId, int itemId, int order, string title)
		{
			GroupId = groupId; ItemId = itemId; Order = order; this.title = title;
		}

		public int ItemId { get; }
		public int GroupId { get; }
		internal int Order { get; }
		internal string Title => title;
		public Java.Lang.ICharSequence TitleFormatted => title == null ? null : new Android.Text.SpannableString (title);
		internal bool IsVisible { get; private set; } = true;

		public IMenuItem SetTitle (string title) { this.title = title; return this; }
		public IMenuItem SetIcon (Drawable icon) => this;
		public IMenuItem SetIcon (int iconRes) => this;
		public IMenuItem SetVisible (bool visible) { IsVisible = visible; return this; }
		public void SetShowAsAction (ShowAsAction actionEnum) { }
	}
}
