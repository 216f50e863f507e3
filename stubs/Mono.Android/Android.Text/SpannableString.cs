// Stand-in for Android's android.text.Spanned, Spannable and SpannableString: styled text reduced to its characters.
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Text
{
	public partial interface ISpanned : Java.Lang.ICharSequence
	{
	}

	public partial interface ISpannable : ISpanned
	{
	}

	[Register ("android/text/SpannableString", DoNotGenerateAcw = true)]
	public partial class SpannableString : Java.Lang.Object, ISpannable
	{
		readonly string text;

		public SpannableString (string source) { text = source ?? ""; }

		public char CharAt (int index) => text [index];
		public int Length () => text.Length;
		public Java.Lang.ICharSequence SubSequenceFormatted (int start, int end) => new SpannableString (text.Substring (start, end - start));
		public IEnumerator<char> GetEnumerator () => text.GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
		public override string ToString () => text;
	}
}
