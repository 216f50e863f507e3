// Stand-in for Android's android.widget.DatePicker and TimePicker: they keep the date or time and tell their listeners when it changes.
using System;
using System.Text;
using Android.Content;
using Android.Runtime;

namespace Android.Widget
{
	[Register ("android/widget/DatePicker", DoNotGenerateAcw = true)]
	public partial class DatePicker : FrameLayout
	{
		int year = 1970, month, day = 1;
		IOnDateChangedListener listener;

		public DatePicker (Context context) : base (context) { }

		protected DatePicker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public bool CalendarViewShown { get; set; }

		/// <summary>The date; like java.util.Calendar, an out-of-range month or day rolls over.</summary>
		public DateTime DateTime {
			get => new DateTime (year, 1, 1).AddMonths (month).AddDays (day - 1);
			set => UpdateDate (value.Year, value.Month - 1, value.Day);
		}

		/// <summary>monthOfYear counts from 0, as in Android.</summary>
		public void Init (int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
		{
			this.year = year; month = monthOfYear; day = dayOfMonth;
			listener = onDateChangedListener;
		}

		public void UpdateDate (int year, int month, int dayOfMonth)
		{
			if (this.year == year && this.month == month && day == dayOfMonth)
				return;
			this.year = year; this.month = month; day = dayOfMonth;
			listener?.OnDateChanged (this, year, month, dayOfMonth);
		}

		internal override void DescribeState (StringBuilder into) => into.Append (' ').Append (DateTime.ToString ("yyyy-MM-dd"));

		public partial interface IOnDateChangedListener : IJavaObject
		{
			void OnDateChanged (DatePicker view, int year, int monthOfYear, int dayOfMonth);
		}
	}

	[Register ("android/widget/TimePicker", DoNotGenerateAcw = true)]
	public partial class TimePicker : FrameLayout
	{
		int hour, minute;

		public TimePicker (Context context) : base (context) { }

		protected TimePicker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Java.Lang.Integer CurrentHour {
			get => new Java.Lang.Integer (hour);
			set => SetTime (value.IntValue (), minute);
		}

		public Java.Lang.Integer CurrentMinute {
			get => new Java.Lang.Integer (minute);
			set => SetTime (hour, value.IntValue ());
		}

		public void SetIs24HourView (Java.Lang.Boolean is24HourView) { }

		public event EventHandler<TimeChangedEventArgs> TimeChanged;

		void SetTime (int h, int m)
		{
			if (h == hour && m == minute)
				return;
			hour = h; minute = m;
			TimeChanged?.Invoke (this, new TimeChangedEventArgs (this, h, m));
		}

		internal override void DescribeState (StringBuilder into) => into.Append ($" {hour:00}:{minute:00}");

		public partial class TimeChangedEventArgs : EventArgs
		{
			public TimeChangedEventArgs (TimePicker view, int hourOfDay, int minute) { View = view; HourOfDay = hourOfDay; Minute = minute; }
			public TimePicker View { get; }
			public int HourOfDay { get; }
			public int Minute { get; }
		}
	}
}
