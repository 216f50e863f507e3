// Stand-in for Android's sensor framework (SensorManager, Sensor, SensorEvent): no hardware; the host feeds readings to the registered listeners.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Hardware
{
	public enum SensorType { Accelerometer = 1 }

	public enum SensorDelay { Fastest = 0, Game = 1, Ui = 2, Normal = 3 }

	public enum SensorStatus { Unreliable = 0, AccuracyLow = 1, AccuracyMedium = 2, AccuracyHigh = 3 }

	public interface ISensorEventListener : IJavaObject
	{
		void OnAccuracyChanged (Sensor sensor, SensorStatus accuracy);
		void OnSensorChanged (SensorEvent e);
	}

	[Register ("android/hardware/Sensor", DoNotGenerateAcw = true)]
	public partial class Sensor : Java.Lang.Object
	{
		internal Sensor (SensorType type) { Type = type; }

		public SensorType Type { get; }
	}

	[Register ("android/hardware/SensorEvent", DoNotGenerateAcw = true)]
	public partial class SensorEvent : Java.Lang.Object
	{
		internal SensorEvent (Sensor sensor, float[] values) { Sensor = sensor; Values = values; }

		public Sensor Sensor { get; }
		public IList<float> Values { get; }
	}

	[Register ("android/hardware/SensorManager", DoNotGenerateAcw = true)]
	public partial class SensorManager : Java.Lang.Object
	{
		public const float StandardGravity = 9.80665f;

		static readonly Sensor accelerometer = new Sensor (SensorType.Accelerometer);
		static readonly List<(ISensorEventListener Listener, Sensor Sensor)> listeners = new List<(ISensorEventListener, Sensor)> ();

		public Sensor GetDefaultSensor (SensorType type) => type == SensorType.Accelerometer ? accelerometer : null;

		public bool RegisterListener (ISensorEventListener listener, Sensor sensor, SensorDelay rateUs)
		{
			lock (listeners)
				listeners.Add ((listener, sensor));
			return true;
		}

		public void UnregisterListener (ISensorEventListener listener)
		{
			lock (listeners)
				listeners.RemoveAll (l => l.Listener == listener);
		}

		/// <summary>A reading of the accelerometer (m/s², x y z), as the host gives it.</summary>
		internal static void Feed (float x, float y, float z)
		{
			List<(ISensorEventListener Listener, Sensor Sensor)> now;
			lock (listeners)
				now = new List<(ISensorEventListener, Sensor)> (listeners);
			foreach (var l in now)
				l.Listener.OnSensorChanged (new SensorEvent (accelerometer, new [] { x, y, z }));
		}
	}
}
