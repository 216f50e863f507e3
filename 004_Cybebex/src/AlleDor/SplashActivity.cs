using Android.App;
using Android.OS;
using Cybebex;

namespace AlleDor
{
    /// <summary>
    /// The launcher. SplashActivityHelper does the work: it downloads or loads the configuration
    /// and then starts MainActivity, or NotRegistered (register or try a demo) when the device is not registered. It also
    /// takes cybebex://com.cybebex.nextg/&lt;command&gt; links. NoHistory keeps it off the back stack.
    /// </summary>
    [Activity(Label = "nextG", MainLauncher = true, NoHistory = true)]
    [IntentFilter(new[] { "android.intent.action.VIEW" },
        Categories = new[] { "android.intent.category.DEFAULT", "android.intent.category.BROWSABLE" },
        DataScheme = "cybebex", DataHost = "com.cybebex.nextg")]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SplashActivityHelper.OnCreate(this, typeof(MainActivity), typeof(NotRegistered), typeof(SplashActivity));
        }

        protected override void OnResume()
        {
            base.OnResume();
            SplashActivityHelper.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
            SplashActivityHelper.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
            SplashActivityHelper.OnStop();
        }
    }
}
