// Stand-in for Android's android.util.DisplayMetrics and TypedValue: the device screen's size and density (device
// settings) and unit conversion.
using Android.Runtime;

namespace Android.Util
{
	[Register ("android/util/DisplayMetrics", DoNotGenerateAcw = true)]
	public partial class DisplayMetrics : Java.Lang.Object
	{
		/// <summary>The device screen; Resources.DisplayMetrics and Display.GetMetrics answer from it.</summary>
		internal static readonly DisplayMetrics Screen = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920,
			Density = 3f, ScaledDensity = 3f, DensityDpi = DisplayMetricsDensity.Xxhigh };

		public int WidthPixels { get; set; }

		public int HeightPixels { get; set; }

		public float Density { get; set; }

		public float ScaledDensity { get; set; }

		public DisplayMetricsDensity DensityDpi { get; set; }
	}

	public enum DisplayMetricsDensity
	{
		Low = 120,
		Medium = 160,
		High = 240,
		Xhigh = 320,
		D400 = 400,
		Xxhigh = 480,
		Xxxhigh = 640,
	}

	[Register ("android/util/TypedValue", DoNotGenerateAcw = true)]
	public partial class TypedValue : Java.Lang.Object
	{
		public static float ApplyDimension (ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch {
			ComplexUnitType.Dip => value * metrics.Density,
			ComplexUnitType.Sp => value * metrics.ScaledDensity,
			_ => value,
		};
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
	}
}
