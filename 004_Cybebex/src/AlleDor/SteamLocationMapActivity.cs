/*
 * Inflates the SteamLocationMap layout, resolved by name through CybebexRes, when the activity is
 * created. It holds no state or logic of its own.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Cybebex;

namespace AlleDor
{
    [Activity(Label = "SteamLocationMapActivity")]
    public class SteamLocationMapActivity : Android.App.Activity
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(CybebexRes.getResId("SteamLocationMap", this, CybebexRes.ResourceTypes.layout));
        }
    }
}
