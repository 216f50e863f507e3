// Stand-in for Android's android.view.Menu, MenuItem, MenuInflater and ShowAsAction as the options menu uses them.
// MINIMAL-DECL: owned by views (this whole file)
using System;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Views
{
	[Register ("android/view/Menu", "", "Android.Views.IMenuInvoker")]
	public partial interface IMenu : IJavaObject
	{
		IMenuItem Add (int groupId, int itemId, int order, string title);
		IMenuItem Add (int groupId, int itemId, int order, int titleRes);
		IMenuItem GetItem (int index);
		int Size ();
		void RemoveItem (int id);
	}

	[Register ("android/view/MenuItem", "", "Android.Views.IMenuItemInvoker")]
	public partial interface IMenuItem : IJavaObject
	{
		int GroupId { get; }
		int ItemId { get; }
		Java.Lang.ICharSequence TitleFormatted { get; }
		IMenuItem SetIcon (Drawable icon);
		IMenuItem SetIcon (int iconRes);
		IMenuItem SetShowAsAction (ShowAsAction actionEnum);
		IMenuItem SetTitle (string title);
		IMenuItem SetVisible (bool visible);
	}

	[Register ("android/view/MenuInflater", DoNotGenerateAcw = true)]
	public partial class MenuInflater : Java.Lang.Object
	{
	}

	[Flags]
	public enum ShowAsAction
	{
		Never = 0,
		IfRoom = 1,
		Always = 2,
	}
}
