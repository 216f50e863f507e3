// MINIMAL-DECL: owned by app (the whole file). Stand-in for Java's java.lang.CharSequence, Integer and Boolean, declared here only so the views area builds before the merge.
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
	// MINIMAL-DECL: owned by app
	public partial interface ICharSequence : IJavaObject, IEnumerable<char>
	{
		char CharAt (int index);
		int Length ();
		ICharSequence SubSequenceFormatted (int start, int end);
	}

	// MINIMAL-DECL: owned by app
	public sealed partial class Integer : Object
	{
		readonly int value;
		public Integer (int value) { this.value = value; }
		public int IntValue () => value;
	}

	// MINIMAL-DECL: owned by app
	public sealed partial class Boolean : Object
	{
		readonly bool value;
		public Boolean (bool value) { this.value = value; }
		public bool BooleanValue () => value;
	}
}
