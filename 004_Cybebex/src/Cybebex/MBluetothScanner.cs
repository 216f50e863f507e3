using System;

using BluetoothLEExplorer.Droid;

namespace Cybebex
{
    /// <summary>
    /// Subscribes to the shared BluetoothLEManager events when constructed. StopListening stops any
    /// running scan and removes those subscriptions.
    /// </summary>
    public class MBluetothScanner
    {
        /// <summary>
        /// The handlers are kept in fields so the same delegate instances can be removed later.
        /// Unsubscribing a fresh lambda would leave the original attached.
        /// </summary>
        private EventHandler<BluetoothLEManager.DeviceDiscoveredEventArgs> deviceDiscoveredHandler;
        private EventHandler<BluetoothLEManager.DeviceConnectionEventArgs> deviceConnectedHandler;

        public MBluetothScanner()
        {
            WireupExternalHandlers();
          
        }

        //
        // Toggle device scanning
        //
        public void StartListening()
        {
            // This is a toggle. Calling it while a scan is running stops the scan instead of
            // starting one.
            if (!BluetoothLEManager.Current.IsScanning) {
                BluetoothLEManager.Current.BeginScanningForDevices();
            } else {
                BluetoothLEManager.Current.StopScanningForDevices();
            }
        }

        public void StopListening()
        {
            StopScanning();
            RemoveExternalHandlers();
        }
        protected void WireupLocalHandlers()
        {
        }

        protected void WireupExternalHandlers()
        {
            // log discovered devices
            deviceDiscoveredHandler = (sender, e) => {
                Console.WriteLine("Discovered device: " + e.Device.Name);
            };
            BluetoothLEManager.Current.DeviceDiscovered += deviceDiscoveredHandler;

            deviceConnectedHandler = (sender, e) => {
            };
            BluetoothLEManager.Current.DeviceConnected += deviceConnectedHandler;
        }

        protected void RemoveExternalHandlers(){
            BluetoothLEManager.Current.DeviceDiscovered -= deviceDiscoveredHandler;
            BluetoothLEManager.Current.DeviceConnected -= deviceConnectedHandler;
        }

        //
        // Stop device scanning
        //
        protected void StopScanning()
        {
            // The stop runs on a thread-pool task, so StopListening returns before scanning has
            // actually stopped.
            new System.Threading.Tasks.Task(() => {
                if (BluetoothLEManager.Current.IsScanning) {
                    Console.WriteLine("Still scanning, stopping the scan and reseting the right button");
                    BluetoothLEManager.Current.StopScanningForDevices();
                }
            }).Start();
        }
    }
}
