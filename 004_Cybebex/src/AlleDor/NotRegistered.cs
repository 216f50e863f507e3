/*
 * Offers an unregistered user two paths: one button opens DemoDownLoadActivity, the other opens
 * RegisterClient. In both cases this activity finishes right after starting the next one, so
 * pressing back there does not return here. The splash theme is applied before SetContentView so
 * the layout inflates with it.
 */
using System.Linq;
using Android.App;
using Android.OS;
using Android.Webkit;
using TeltaLix;
using Cybebex;

namespace AlleDor
{
    [Activity(Label = "NotRegistered")]
    public class NotRegistered : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            LayoutHelper.SetSplashContextTheme(this, "Theme.SplashLight", "Theme.Splash");

            SetContentView(CybebexRes.getResId("NotRegistered", this, CybebexRes.ResourceTypes.layout));

            // Get our buttons from the layout resource,
            // and attach an event to it
            Android.Widget.Button button = FindViewById<Android.Widget.Button>(CybebexRes.getResId("downloaddemobtn", this, CybebexRes.ResourceTypes.id));

            button.Click += delegate
            {
                var activitytorun = new Android.Content.Intent(this, typeof(DemoDownLoadActivity));
                StartActivity(activitytorun);
                Finish();
            };

            Android.Widget.Button button2 = FindViewById<Android.Widget.Button>(CybebexRes.getResId("registerbtn", this, CybebexRes.ResourceTypes.id));
            button2.Click += delegate
            {
                var activitytorun = new Android.Content.Intent(this, typeof(RegisterClient));
                StartActivity(activitytorun);
                Finish();
            };
        }
    }
}
