using System;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Widget;

namespace Cybebex
{
    public enum UrlDrawStates
    {
        KeepOriginal,
        /// <summary>The view is emptied while the picture loads.</summary>
        DontKeepOriginal
    }

    /// <summary>
    /// Shows a picture from a web address in an ImageView: it is downloaded in the background and
    /// set on the UI thread.
    /// </summary>
    public static class UrlImageViewHelper
    {
        static readonly HttpClient client = new HttpClient();

        public static void SetUrlDrawable(this ImageView imageView, string url, UrlDrawStates state = UrlDrawStates.KeepOriginal)
        {
            if (state == UrlDrawStates.DontKeepOriginal)
                imageView.SetImageBitmap(null);
            Task.Run(async () =>
            {
                try
                {
                    var bitmap = BitmapHelpers.FromByteArray(await client.GetByteArrayAsync(url));
                    if (bitmap != null)
                        imageView.Post(() => imageView.SetImageBitmap(bitmap));
                }
                catch (Exception e)
                {
                    Logging.WriteLogEntry(e, "SetUrlDrawable " + url);
                }
            });
        }
    }
}
