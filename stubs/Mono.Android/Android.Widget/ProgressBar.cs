// Stand-in for Android's android.widget.ProgressBar: keeps its progress values.
using System;
using System.Text;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
	[Register ("android/widget/ProgressBar", DoNotGenerateAcw = true)]
	public partial class ProgressBar : View
	{
		public ProgressBar (Context context) : base (context) { }

		protected ProgressBar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public bool Indeterminate { get; set; } = true;
		public int Max { get; set; } = 100;
		public int Progress { get; set; }

		internal override void DescribeState (StringBuilder into)
		{
			if (!Indeterminate)
				into.Append (' ').Append (Progress).Append ('/').Append (Max);
		}
	}
}
