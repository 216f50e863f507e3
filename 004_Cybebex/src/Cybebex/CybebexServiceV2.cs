using Android.App;
using Android.Content;
using Android.OS;

namespace Cybebex
{
    /// <summary>
    /// The background service that keeps the status connection and reports device data. Its work
    /// is in BackgroundServiceHelper. MainActivityHelper.isMyServiceRunning looks for it under the
    /// name com.cybebex.nextg.server.
    /// </summary>
    [Service(Name = "com.cybebex.nextg.server")]
    public class CybebexServiceV2 : Service
    {
        public override void OnCreate()
        {
            base.OnCreate();
            BackgroundServiceHelper.CybebexServiceV2OnCreate(this);
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return BackgroundServiceHelper.OnStartCommand(intent, flags, startId);
        }

        public override IBinder OnBind(Intent intent)
        {
            return BackgroundServiceHelper.OnBind(intent);
        }

        public override bool OnUnbind(Intent intent)
        {
            return BackgroundServiceHelper.OnUnbind(intent);
        }

        public override void OnDestroy()
        {
            BackgroundServiceHelper.OnDestroy();
            base.OnDestroy();
        }
    }

    /// <summary>
    /// What OnBind hands to the activity; BackgroundServiceHelper.OnServiceConnected keeps it as
    /// the sign that the service is bound.
    /// </summary>
    public class CybebexServiceV2Binder : Binder
    {
        public CybebexServiceV2 Service { get; }

        public CybebexServiceV2Binder(CybebexServiceV2 service)
        {
            Service = service;
        }
    }

    /// <summary>
    /// The activity's connection to CybebexServiceV2 (MainActivityHelper.StartCybebexService).
    /// </summary>
    public class CybebexServiceV2Connection : Java.Lang.Object, IServiceConnection
    {
        public CybebexServiceV2Connection(Activity activity)
        {
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            BackgroundServiceHelper.OnServiceConnected(name, service);
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            BackgroundServiceHelper.OnServiceDisconnected(name);
        }
    }
}
