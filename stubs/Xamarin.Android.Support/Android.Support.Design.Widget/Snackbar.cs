// Stand-in for the design library's Snackbar: keeps its text and action; shows nothing.
using System;
using Android.Runtime;
using Android.Views;

namespace Android.Support.Design.Widget
{
	[Register ("android/support/design/widget/Snackbar", DoNotGenerateAcw = true)]
	public sealed partial class Snackbar : Java.Lang.Object
	{
		public const int LengthIndefinite = -2;

		internal string Text;
		internal Action<View> Action;

		public static Snackbar Make (View view, string text, int duration) => new Snackbar { Text = text };

		public Snackbar SetAction (string text, Action<View> listener)
		{
			Action = listener;
			return this;
		}

		public void Show () { }
	}
}
