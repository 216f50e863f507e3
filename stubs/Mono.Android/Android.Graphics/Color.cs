// Stand-in for Xamarin's Android.Graphics.Color: an ARGB colour value with the named colours and Parse.
using System;
using System.Globalization;

namespace Android.Graphics
{
	public partial struct Color : IEquatable<Color>
	{
		readonly int argb;

		public Color (int argb) { this.argb = argb; }
		public Color (int r, int g, int b) : this (r, g, b, 255) { }
		public Color (int r, int g, int b, int a) { argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }

		public byte A => (byte) (argb >> 24);
		public byte R => (byte) (argb >> 16);
		public byte G => (byte) (argb >> 8);
		public byte B => (byte) argb;

		public int ToArgb () => argb;

		/// <summary>#RRGGBB, #AARRGGBB or a colour name, as android.graphics.Color.parseColor.</summary>
		public static Color ParseColor (string colorString)
		{
			if (colorString != null && colorString.StartsWith ("#") && (colorString.Length == 7 || colorString.Length == 9)
				&& uint.TryParse (colorString.Substring (1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
				return new Color ((int) (colorString.Length == 7 ? v | 0xFF000000 : v));
			switch (colorString?.ToLowerInvariant ()) {
			case "black": return Black;
			case "darkgray": case "darkgrey": return DarkGray;
			case "gray": case "grey": return Gray;
			case "lightgray": case "lightgrey": return LightGray;
			case "white": return White;
			case "red": return Red;
			case "green": return Green;
			case "blue": return Blue;
			case "yellow": return Yellow;
			case "cyan": return Cyan;
			case "transparent": return Transparent;
			}
			throw new ArgumentException ("Unknown color");
		}

		public static Color Transparent => new Color (0);
		public static Color Black => new Color (unchecked ((int) 0xFF000000));
		public static Color DarkGray => new Color (unchecked ((int) 0xFF444444));
		public static Color Gray => new Color (unchecked ((int) 0xFF888888));
		public static Color LightGray => new Color (unchecked ((int) 0xFFCCCCCC));
		public static Color White => new Color (unchecked ((int) 0xFFFFFFFF));
		public static Color Red => new Color (unchecked ((int) 0xFFFF0000));
		public static Color Green => new Color (unchecked ((int) 0xFF00FF00));
		public static Color Blue => new Color (unchecked ((int) 0xFF0000FF));
		public static Color Yellow => new Color (unchecked ((int) 0xFFFFFF00));
		public static Color Cyan => new Color (unchecked ((int) 0xFF00FFFF));
		public static Color AliceBlue => new Color (unchecked ((int) 0xFFF0F8FF));

		public static implicit operator int (Color color) => color.argb;
		public static bool operator == (Color a, Color b) => a.argb == b.argb;
		public static bool operator != (Color a, Color b) => a.argb != b.argb;
		public bool Equals (Color other) => argb == other.argb;
		public override bool Equals (object obj) => obj is Color c && c.argb == argb;
		public override int GetHashCode () => argb;
		public override string ToString () => $"#{argb:X8}";
	}
}
