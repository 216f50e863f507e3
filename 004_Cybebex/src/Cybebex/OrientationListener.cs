using System;
using Android.Content;
using Android.Hardware;
using Android.Runtime;
using TeltaLix;

namespace Cybebex
{
    /// <summary>
    /// Listens to the accelerometer while started and feeds every sample to the man-down
    /// detection and to the orientation states (MobComm.DeviceOrientationMovement).
    /// </summary>
    public class OrientationListener : Java.Lang.Object, ISensorEventListener
    {
        SensorManager manager;

        public void Start()
        {
            manager = Android.App.Application.Context.GetSystemService(Context.SensorService) as SensorManager;
            if (manager != null)
                manager.RegisterListener(this, manager.GetDefaultSensor(SensorType.Accelerometer), SensorDelay.Normal);
        }

        public void Stop()
        {
            if (manager != null)
                manager.UnregisterListener(this);
        }

        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

        public void OnSensorChanged(SensorEvent e)
        {
            float x = e.Values[0], y = e.Values[1], z = e.Values[2];
            ManDown.CheckManDown(x, y, z, DateTime.Now.Ticks);
            MobComm.DeviceOrientationMovement.GetPlacement(x / SensorManager.GravityEarth, y / SensorManager.GravityEarth, z / SensorManager.GravityEarth);
        }
    }
}
