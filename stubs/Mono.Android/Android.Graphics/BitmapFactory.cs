// Stand-in for Android's android.graphics.BitmapFactory: reads only the size of PNG and JPEG data; resources give a blank square.
using System;
using System.Buffers.Binary;
using System.IO;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics
{
	[Register ("android/graphics/BitmapFactory", DoNotGenerateAcw = true)]
	public partial class BitmapFactory : Java.Lang.Object
	{
		public static Bitmap DecodeResource (Resources res, int id) => new Bitmap (96, 96);

		public static Bitmap DecodeStream (Stream stream)
		{
			var data = new MemoryStream ();
			stream.CopyTo (data);
			return DecodeByteArray (data.ToArray (), 0, (int) data.Length);
		}

		/// <summary>A bitmap of the image's size, or null when the data is not a PNG or JPEG image (as Android).</summary>
		public static Bitmap DecodeByteArray (byte[] data, int offset, int length)
		{
			var d = new ReadOnlySpan<byte> (data, offset, length);
			if (d.Length >= 24 && d [0] == 0x89 && d [1] == 'P' && d [2] == 'N' && d [3] == 'G')
				return new Bitmap (BinaryPrimitives.ReadInt32BigEndian (d.Slice (16)), BinaryPrimitives.ReadInt32BigEndian (d.Slice (20)));
			if (d.Length < 4 || d [0] != 0xFF || d [1] != 0xD8)
				return null;
			for (int i = 2; i + 9 < d.Length && d [i] == 0xFF; i += 2 + BinaryPrimitives.ReadUInt16BigEndian (d.Slice (i + 2))) {
				byte marker = d [i + 1];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					return new Bitmap (BinaryPrimitives.ReadUInt16BigEndian (d.Slice (i + 7)), BinaryPrimitives.ReadUInt16BigEndian (d.Slice (i + 5)));
			}
			return null;
		}
	}
}
