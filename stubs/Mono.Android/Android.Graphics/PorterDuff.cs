// Stand-in for Android's android.graphics.PorterDuff, Xfermode, PorterDuffXfermode, Shader (+TileMode), BitmapShader, Typeface and PixelFormat constants: settings with no effect.
using System;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics
{
	public enum Format { Transparent = -2, Translucent = -3 }

	[Register ("android/graphics/PorterDuff", DoNotGenerateAcw = true)]
	public partial class PorterDuff : Java.Lang.Object
	{
		[Register ("android/graphics/PorterDuff$Mode", DoNotGenerateAcw = true)]
		public sealed partial class Mode : Java.Lang.Enum
		{
			Mode () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }
			public static Mode Overlay { get; } = new Mode ();
			public static Mode SrcIn { get; } = new Mode ();
		}
	}

	[Register ("android/graphics/Xfermode", DoNotGenerateAcw = true)]
	public partial class Xfermode : Java.Lang.Object
	{
	}

	[Register ("android/graphics/PorterDuffXfermode", DoNotGenerateAcw = true)]
	public partial class PorterDuffXfermode : Xfermode
	{
		public PorterDuffXfermode (PorterDuff.Mode mode) { }
	}

	[Register ("android/graphics/Shader", DoNotGenerateAcw = true)]
	public partial class Shader : Java.Lang.Object
	{
		[Register ("android/graphics/Shader$TileMode", DoNotGenerateAcw = true)]
		public sealed partial class TileMode : Java.Lang.Enum
		{
			TileMode () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }
			public static TileMode Clamp { get; } = new TileMode ();
		}
	}

	[Register ("android/graphics/BitmapShader", DoNotGenerateAcw = true)]
	public partial class BitmapShader : Shader
	{
		public BitmapShader (Bitmap bitmap, TileMode tileX, TileMode tileY) { }
	}

	[Register ("android/graphics/Typeface", DoNotGenerateAcw = true)]
	public partial class Typeface : Java.Lang.Object
	{
		public static Typeface Default { get; } = new Typeface ();

		public static Typeface CreateFromAsset (AssetManager mgr, string path) => new Typeface ();
	}
}
