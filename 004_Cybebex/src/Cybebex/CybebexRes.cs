using System;
using System.Resources;


using Android.Graphics.Drawables;
using Android.Widget;
using Android.Content;



using Android.Content.Res;

using Android.Graphics;

namespace Cybebex
{
    /// <summary>
    /// Looks up resources in the app's own package by name at runtime.
    /// </summary>
    class CybebexRes
    {
        public static class ResourceTypes
        {
            public static string drawable = "drawable";
            public static string layout = "layout";
            public static string id = "id";
            public static string style = "style";
            public static string raw = "raw";
        }

        public static string getResourceString(string name, Context context)
        {

            // GetIdentifier returns 0 when nothing matches, and "?" is returned in that case
            // instead of throwing.
            int nameResourceID = context.Resources.GetIdentifier(name, "string", context.ApplicationInfo.PackageName);

            if (nameResourceID == 0)
            {
                return "?";
            }
            else
            {
                return context.GetString(nameResourceID);
            }




        }
        public static void PrintAllResources(Context context, string type = "drawable")
        {
        }
        /// <summary>
        /// getResId returns 0 for blank or unknown names, and Android throws when asked for
        /// resource 0.
        /// </summary>
        public static Drawable GetImageView(string name, Context context)
        {

            int nameResourceID = getResId(name, context, "drawable");
             return context.Resources.GetDrawable(nameResourceID);
        }

        public static Bitmap GetImageBitmap(string name, Context context)
        {
            int nameResourceID = getResId(name, context, "drawable");

            // The cast only succeeds when the resource is a bitmap drawable; other drawable kinds
            // throw.
            return ((BitmapDrawable)context.Resources.GetDrawable(nameResourceID)).Bitmap;
        }

        public static int getResId(string name, Context context, string type = "drawable")
        {
            
            int nameResourceID = 0;
            

            // A null, empty or whitespace name yields 0 without a lookup.
            if (!string.IsNullOrWhiteSpace(name))
            {
                // Layout, drawable and raw names are lowercased before lookup. Other types such as
                // id or style use the name as given.
                if ( type.Equals(ResourceTypes.layout) || type.Equals(ResourceTypes.drawable))
                {
                    nameResourceID = context.Resources.GetIdentifier(name.ToLower(), type, context.ApplicationInfo.PackageName);

                }
                else if (type.Equals(ResourceTypes.raw))
                {
                    nameResourceID = context.Resources.GetIdentifier(name.ToLower(), type, context.ApplicationInfo.PackageName);
                }
                else
                {
                    nameResourceID = context.Resources.GetIdentifier(name, type, context.ApplicationInfo.PackageName);
                }
            }

            return nameResourceID;
        }
    }
}
