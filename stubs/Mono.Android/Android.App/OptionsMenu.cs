// Stand-in for Android's options menu (com.android.internal.view.menu.MenuBuilder): the items an activity puts in its
// action bar and overflow menu.
using System.Collections.Generic;
using System.Linq;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.App
{
	internal sealed class OptionsMenu : Java.Lang.Object, IMenu
	{
		readonly Activity activity;
		internal readonly List<Item> Items = new List<Item> ();

		internal OptionsMenu (Activity activity) { this.activity = activity; }

		public IMenuItem Add (int groupId, int itemId, int order, string title)
		{
			var item = new Item { GroupId = groupId, ItemId = itemId, Order = order, Title = title };
			int at = Items.FindLastIndex (i => i.Order <= order) + 1;
			Items.Insert (at, item);
			return item;
		}

		public IMenuItem Add (int groupId, int itemId, int order, int titleRes) =>
			Add (groupId, itemId, order, activity.GetString (titleRes));

		public IMenuItem GetItem (int index) => Items [index];

		public int Size () => Items.Count;

		public void RemoveItem (int id) => Items.RemoveAll (i => i.ItemId == id);

		internal sealed class Item : Java.Lang.Object, IMenuItem
		{
			public int GroupId { get; set; }
			public int ItemId { get; set; }
			public int Order { get; set; }
			public string Title { get; set; }
			public bool Visible { get; set; } = true;
			public ShowAsAction ShowAsAction { get; set; }

			public Java.Lang.ICharSequence TitleFormatted => Title == null ? null : new Java.Lang.String (Title);

			public IMenuItem SetIcon (Drawable icon) => this;
			public IMenuItem SetIcon (int iconRes) => this;
			public IMenuItem SetShowAsAction (ShowAsAction actionEnum) { ShowAsAction = actionEnum; return this; }
			public IMenuItem SetTitle (string title) { Title = title; return this; }
			public IMenuItem SetVisible (bool visible) { Visible = visible; return this; }
		}
	}
}
