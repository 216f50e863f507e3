using System.IO;
using Android.Graphics;
using Android.Media;

namespace Cybebex
{
    /// <summary>
    /// Conversions between pictures and bytes (JPEG), scaling and the rotation stored in a
    /// camera file.
    /// </summary>
    public static class BitmapHelpers
    {
        public static Bitmap FromByteArray(this byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            return BitmapFactory.DecodeStream(new MemoryStream(data));
        }

        /// <summary>A null picture gives null.</summary>
        public static byte[] ToByteArray(this Bitmap bitmap)
        {
            if (bitmap == null)
                return null;
            var ms = new MemoryStream();
            bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
            return ms.ToArray();
        }

        public static Bitmap ResizeBitmapFromBytes(byte[] data, int width, int height)
        {
            return Bitmap.CreateScaledBitmap(FromByteArray(data), width, height, true);
        }

        /// <summary>The picture drawn on a white background (for the phone book's contact pictures).</summary>
        public static Bitmap ChangeBackground(Bitmap bitmap)
        {
            Bitmap ret = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(ret);
            canvas.DrawARGB(255, 255, 255, 255);
            canvas.DrawBitmap(bitmap, new Matrix(), null);
            return ret;
        }

        /// <summary>
        /// The file's EXIF orientation as the app's code: 0 upright, 2 upside down, 3 turned
        /// 90 degrees, 4 turned 270 degrees.
        /// </summary>
        public static int GetCybebexOrientationFromFile(string path)
        {
            switch (new ExifInterface(path).GetAttribute(ExifInterface.TagOrientation))
            {
                case "3": return 2;
                case "6": return 3;
                case "8": return 4;
                default: return 0;
            }
        }

        /// <summary>The picture in the file, turned upright.</summary>
        public static Bitmap LoadBmpPRotation(string path)
        {
            Bitmap bitmap;
            using (var fs = File.OpenRead(path))
                bitmap = BitmapFactory.DecodeStream(fs);
            int code = GetCybebexOrientationFromFile(path);
            if (bitmap == null || code == 0)
                return bitmap;
            var matrix = new Matrix();
            matrix.PreRotate(code == 2 ? 180 : code == 3 ? 90 : 270);
            return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
        }

        public static byte[] LoadBitmapPRotation(string path)
        {
            return LoadBmpPRotation(path).ToByteArray();
        }
    }
}
