using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Hardware;
using TeltaLix;

namespace Cybebex
{
    /// <summary>
    /// Listens to the accelerometer while orientation or man-down reporting is wanted
    /// (BackgroundServiceHelper.CheckServicesStartStop) or the orientation test runs. Each sample
    /// goes to ManDown (in m/s2, time in ticks, levels from the configuration) and, scaled to g, to
    /// the placement check in MobComm.DeviceOrientationMovement; a changed placement that the DEV*
    /// settings ask for is reported with CTORMOVDATA. While the test screen records, the samples
    /// are added to ConfClass.SENSORDATA as "x;y;z;time" lines.
    /// </summary>
    public class OrientationListener : Java.Lang.Object, ISensorEventListener
    {
        const float Gravity = 9.80665f;
        SensorManager sensorManager;

        public void Start()
        {
            ConfClass.SetupManDown();
            sensorManager = (SensorManager)Application.Context.GetSystemService(Context.SensorService);
            Sensor accelerometer = sensorManager?.GetDefaultSensor(SensorType.Accelerometer);
            if (accelerometer != null)
            {
                sensorManager.RegisterListener(this, accelerometer, SensorDelay.Normal);
            }
        }

        public void Stop()
        {
            sensorManager?.UnregisterListener(this);
        }

        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
        }

        public void OnSensorChanged(SensorEvent e)
        {
            float x = e.Values[0], y = e.Values[1], z = e.Values[2];
            DateTime now = DateTime.Now;
            ManDown.CheckManDown(x, y, z, now.Ticks);
            if (MobComm.DeviceOrientationMovement.GetPlacement(x / Gravity, y / Gravity, z / Gravity)
                && ConfClass.shouldSendOrientationMovement(MobComm.DeviceOrientationMovement.CurrentState))
            {
                int state = MobComm.DeviceOrientationMovement.CurrentState;
                IpEvvorio.DoIpEvvorioBackGround(ConfClass.ctorientationmove + "*postvar1:" + state + "#*postvar2:" + MobComm.DeviceOrientationMovement.MovementToString(state) + "#", 0);
            }
            if (ConfClass.orcallback != null)
            {
                ConfClass.orcallback(x, y, z, now);
            }
            if (ConfClass.orientationmovementactive)
            {
                ConfClass.SENSORDATA += string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3:yyyy-MM-dd HH:mm:ss.fff}\n", x, y, z, now);
            }
        }
    }
}
