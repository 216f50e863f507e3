// Stand-in for Android's android.text.InputType constants, InputFilter and the text-change event arguments.
using System;
using Android.Runtime;

namespace Android.Text
{
	[Flags]
	public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4 }

	public partial interface IInputFilter : IJavaObject
	{
	}

	/// <summary>A TextView with this filter cuts any text set or typed to the limit.</summary>
	[Register ("android/text/InputFilter$LengthFilter", DoNotGenerateAcw = true)]
	public partial class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		public InputFilterLengthFilter (int max) { Max = max; }

		public int Max { get; }
	}

	public partial class AfterTextChangedEventArgs : EventArgs
	{
	}
}
