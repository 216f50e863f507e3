/*
 * Defines a callback that receives the image view, the drawable loaded for a URL, and whether it
 * came from cache.
 */
using Android.Graphics.Drawables;
using Android.Widget;

namespace AlleDor
{
    public interface IUrlImageViewCallback
    {
        void OnLoaded(ImageView imageView, Drawable loadedDrawable, string url, bool loadedFromCache);
    }
}
