// Stand-in for Android's android.view.Menu, MenuItem, SubMenu and MenuInflater: menus keep their items for the host to show and pick.
using System;
using System.Collections.Generic;
using System.Linq;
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
		ISubMenu AddSubMenu (int groupId, int itemId, int order, string title);
		IMenuItem GetItem (int index);
		IMenuItem FindItem (int id);
		int Size ();
		void RemoveItem (int id);
		void Clear ();
	}

	public partial interface ISubMenu : IMenu
	{
		IMenuItem Item { get; }
	}

	public partial interface IMenuItem : IJavaObject
	{
		int ItemId { get; }
		int GroupId { get; }
		int Order { get; }
		Java.Lang.ICharSequence TitleFormatted { get; }
		bool IsVisible { get; }
		bool IsCheckable { get; }
		bool IsChecked { get; }
		Drawable Icon { get; }
		View ActionView { get; }
		bool HasSubMenu { get; }
		ISubMenu SubMenu { get; }
		IMenuItem SetTitle (string title);
		IMenuItem SetIcon (Drawable icon);
		IMenuItem SetIcon (int iconRes);
		IMenuItem SetVisible (bool visible);
		IMenuItem SetCheckable (bool checkable);
		IMenuItem SetChecked (bool @checked);
		IMenuItem SetActionView (View view);
		void SetShowAsAction (ShowAsAction actionEnum);
	}

	[Register ("android/view/MenuInflater", DoNotGenerateAcw = true)]
	public partial class MenuInflater : Java.Lang.Object
	{
		public MenuInflater (Context context) { }
	}

	/// <summary>The menu that activities, popup menus and action bars fill (com.android.internal.view.menu.MenuBuilder).</summary>
	internal partial class MenuBuilder : Java.Lang.Object, IMenu
	{
		readonly List<MenuItemImpl> items = new List<MenuItemImpl> ();

		/// <summary>The items in order, for the host to show and pick.</summary>
		internal IReadOnlyList<IMenuItem> Items => items;

		public IMenuItem Add (int groupId, int itemId, int order, string title) => AddItem (new MenuItemImpl (groupId, itemId, order, title));

		public IMenuItem Add (int groupId, int itemId, int order, int titleRes) => Add (groupId, itemId, order, ResourceTable.StringValue (titleRes));

		public ISubMenu AddSubMenu (int groupId, int itemId, int order, string title)
		{
			var item = AddItem (new MenuItemImpl (groupId, itemId, order, title));
			item.SubMenu = new SubMenuBuilder (item);
			return item.SubMenu;
		}

		MenuItemImpl AddItem (MenuItemImpl item)
		{
			int at = items.FindLastIndex (i => i.Order <= item.Order) + 1;
			items.Insert (at, item);
			return item;
		}

		public IMenuItem GetItem (int index) => items [index];
		public IMenuItem FindItem (int id) => items.FirstOrDefault (i => i.ItemId == id) ?? (IMenuItem) items.Select (i => i.SubMenu?.FindItem (id)).FirstOrDefault (i => i != null);
		public int Size () => items.Count;
		public void RemoveItem (int id) => items.RemoveAll (i => i.ItemId == id);
		public void Clear () => items.Clear ();
	}

	internal sealed partial class SubMenuBuilder : MenuBuilder, ISubMenu
	{
		internal SubMenuBuilder (IMenuItem item) { Item = item; }

		public IMenuItem Item { get; }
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
		public int Order { get; }
		internal string Title => title;
		public Java.Lang.ICharSequence TitleFormatted => title == null ? null : new Android.Text.SpannableString (title);
		public bool IsVisible { get; private set; } = true;
		public bool IsCheckable { get; private set; }
		public bool IsChecked { get; private set; }
		public Drawable Icon { get; private set; }
		internal int IconResource { get; private set; }
		public View ActionView { get; private set; }
		internal ShowAsAction ShowAsAction { get; private set; }
		public bool HasSubMenu => SubMenu != null;
		public ISubMenu SubMenu { get; internal set; }

		public IMenuItem SetTitle (string title) { this.title = title; return this; }
		public IMenuItem SetIcon (Drawable icon) { Icon = icon; return this; }
		public IMenuItem SetIcon (int iconRes) { IconResource = iconRes; return this; }
		public IMenuItem SetVisible (bool visible) { IsVisible = visible; return this; }
		public IMenuItem SetCheckable (bool checkable) { IsCheckable = checkable; return this; }
		public IMenuItem SetChecked (bool @checked) { IsChecked = @checked; return this; }
		public IMenuItem SetActionView (View view) { ActionView = view; return this; }
		public void SetShowAsAction (ShowAsAction actionEnum) => ShowAsAction = actionEnum;
	}
}
