using System;
using Android.Bluetooth;

namespace BluetoothLEExplorer.Droid
{
    /// <summary>
    /// The shared Bluetooth LE scanner (from the BluetoothLEExplorer sample): the scanning state
    /// and the events for found and connected devices. Scanning is not connected to the Bluetooth
    /// adapter here, so a scan finds nothing.
    /// </summary>
    public class BluetoothLEManager
    {
        public static BluetoothLEManager Current { get; } = new BluetoothLEManager();

        public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
        public event EventHandler<DeviceConnectionEventArgs> DeviceConnected;

        public bool IsScanning { get; private set; }

        public void BeginScanningForDevices()
        {
            IsScanning = true;
        }

        public void StopScanningForDevices()
        {
            IsScanning = false;
        }

        public class DeviceDiscoveredEventArgs : EventArgs
        {
            public BluetoothDevice Device;
        }

        public class DeviceConnectionEventArgs : EventArgs
        {
            public BluetoothDevice Device;
        }
    }
}
