/*
 * Static hub for the alarm features. It holds shared call, flashlight and camera helpers, a lazily
 * created alarm status and the four built-in alarm profiles. Alarm, cancel, location, battery and
 * photo updates all go through SendRequest, which serializes an AlitsRequest to XML and posts it.
 * SosHelper starts or stops a single background worker that blinks the camera torch in a repeating
 * pattern of short and long flashes, and reports the torch state through AlarmStatus. camera must
 * be set before SOS can start.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.Widget;
using TeltaLix;
using GartaTec;

namespace Cybebex
{
    public static class SyvoniaHelper
    {
        
        public static IMCall CallHelper = new MCall();
        public static IFlashlight FlashlightHelper = new Flashlight();
        public static FullCameraPage.CameraPage camera;

      
        public static LarmStatus _AlarmStatus;
        /// <summary>
        /// Copied into a new LarmStatus only when the getter creates one, so assign it before
        /// AlarmStatus is first read.
        /// </summary>
        public static LarmStatus.PropertyChangedDelegate LarmStatusPropertyCallBack;
        public static IMedicalData MedicalData;
        public static LarmStatus AlarmStatus
        {
            get
            {

                // After the setter stores null, the next read builds a fresh status with the
                // current callback.
                if (_AlarmStatus == null)
                {
                    _AlarmStatus = new LarmStatus();
                    _AlarmStatus.PropChanged = LarmStatusPropertyCallBack;
                }
                return _AlarmStatus;
            }
            set { _AlarmStatus = value; }
        }
        /// <summary>
        /// Four profiles with ids 0 to 3, each given eight boolean flags whose meaning LarmProfile
        /// defines.
        /// </summary>
        public static LarmProfiles AlarmProfiles = new LarmProfiles()
        {
            new LarmProfile(0, "Standard", true, true, true, false, false, false, true, true),
            new LarmProfile(1, "Jogging", false, false, true, true, true, false, false, true),
            new LarmProfile(2, "Vaktrunda", false, false, true, true, true, true, false, true),
            new LarmProfile(3, "Farligt möte", false, false, true, true, true, true, false, false)
        };

        public static bool SendDeviceData(ref string errmsg)
        {
            // A battery update carries neither a coordinate nor a photo.
            return SendRequest(AlRequestType.AlarmBatteryLevelUpdate,ref errmsg);
        }

        public static bool SendUpdateLocation(Coordinate coordinate, ref string errmsg)
        {
            // y is stored as latitude and x as longitude; unlike SendAlarm, there is no null check
            // here, so coordinate must not be null.
            GartaTec.StatusDataHandler.myuserstatus.gpslat = coordinate.y.ToString();
            GartaTec.StatusDataHandler.myuserstatus.gpslong = coordinate.x.ToString();
            return SendRequest(AlRequestType.AlarmLocationUpdate, ref errmsg,coordinate);
        }

        internal static bool CancelAlarm(ref string errmsg)
        {
            // Only notifies the service; ending the call to the alarm central is done separately
            // by CancelAlarmCentral.
            return SendRequest(AlRequestType.AlarmCancel, ref errmsg);
        }

        internal static bool SendAlarm(Coordinate coordinate,ref string errmsg)
        {
            // With no coordinate, the stored position keeps its last values and the alarm is still
            // sent with a null coordinate.
            if (coordinate != null) { 
                GartaTec.StatusDataHandler.myuserstatus.gpslat = coordinate.y.ToString();
                GartaTec.StatusDataHandler.myuserstatus.gpslong = coordinate.x.ToString();
            }
            return SendRequest(AlRequestType.AlarmInitial, ref errmsg, coordinate);
        }

        internal static bool SendPhoto(byte[] arg)
        {
            // The error text is local and dropped, so callers get only the bool.
            string errmsg = String.Empty;
            return  SendRequest(AlRequestType.AlarmPhotoUpdate, ref errmsg, null,arg);
        }

        internal static bool SendRequest(AlRequestType type, ref string errmsg,Coordinate coordinate =null,byte[] Photodata = null)
        {
            // The callers in this class set at most one of coordinate or Photodata.
            AlitsRequest test = new AlitsRequest(type,coordinate ,Photodata);
            IpEvvorio.postXMLData("https://alarm-service.example", test.SerializeXML());
            AlitsResponse resp = AlitsResponse.DeSerializeXML(new AlitsResponse() { ok = true, Resp = "OK" }.SerializeXML());
            // A false ok shows the Resp text in a message box; errmsg is not written here, so
            // callers learn the result only from the bool.
            if (!resp.ok)
            {
                MessageBox.Show(resp.Resp);
            }
            return resp.ok;
        }

        

        public static MainFunctions CreateMainFunctions()
        {
            var mf = new MainFunctions();
            // Adds three menu functions in this order: ids 17, 16 and 18.
            mf.Add(ConfClass.CreateFunction(17, 1, 1, "myprofileselected", "tmyprofileselected", "Larm"));
            mf.Add(ConfClass.CreateFunction(16, 1, 1, "settings", "settings", "Mina uppgifter"));
            mf.Add(ConfClass.CreateFunction(18, 1, 1, "info", "info", "Om"));
            // MedicalData stays null until this method has run once.
            MedicalData = new MMedicalData();

            return mf;
        }

        /// <summary>
        /// Created on the first SosHelper call, whether that call activates or stops, and reused
        /// afterwards.
        /// </summary>
        static MBackgroundWorker Sos_Worker;
        static bool SosRestart;
        internal static void SosHelper(bool activated)
        {
           

            if (Sos_Worker == null)
            {
                Sos_Worker = new MBackgroundWorker();
                // Lets CancelAsync set CancellationPending, which the DoWork loop polls.
                Sos_Worker.WorkerSupportsCancellation = true;


                Sos_Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(Sos_Worker_DoWork);
                // An activation that came while the worker was still stopping starts it again.
                Sos_Worker.RunWorkerCompleted += (sender, e) =>
                {
                    if (SosRestart)
                    {
                        SosRestart = false;
                        Sos_Worker.RunWorkerAsync();
                    }
                };
               
            }
            // Activation needs a camera; with camera null the call acts as a stop. If the worker
            // is already running and not cancelling, nothing changes.
            if (activated && camera != null)
            {
                if (!Sos_Worker.IsBusy)
                    Sos_Worker.RunWorkerAsync();
                else if (Sos_Worker.CancellationPending)
                    SosRestart = true;
            }
            else
            {
                // Clearing SosRestart first keeps a pending restart from undoing this stop.
                SosRestart = false;
                Sos_Worker.CancelAsync();

            }

           
        }
        static void StopTorch()
        {

       
            // Runs on the worker thread once the blink loop ends, then reports the torch as idle.
            camera.StopTorch();
            

            AlarmStatus.TorchOn = MPropStates.Idle;
        }
        static void SetTorch(bool on)
        {
            camera.SetTorch(on);
        }
        private static void Sos_Worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            MBackgroundWorker bw = sender as MBackgroundWorker;
           
            // Reported as confirmed before the first flash.
            AlarmStatus.TorchOn = MPropStates.Confirmed;
            // Cancellation is checked only here, so a stop waits for the current pass to finish:
            // three 300 ms on/off flashes (1,800 ms) plus three 1,000 ms ones (6,000 ms) make
            // 7,800 ms per pass.
            while (!bw.CancellationPending)
            {
                
                SetTorch(true);
                System.Threading.Thread.Sleep(300);
                SetTorch(false);
                System.Threading.Thread.Sleep(300);

                SetTorch(true);
                System.Threading.Thread.Sleep(300);
                SetTorch(false);
                System.Threading.Thread.Sleep(300);

                SetTorch(true);
                System.Threading.Thread.Sleep(300);
                SetTorch(false);
                System.Threading.Thread.Sleep(300);

                SetTorch(true);
                System.Threading.Thread.Sleep(1000);
                SetTorch(false);
                System.Threading.Thread.Sleep(1000);
                SetTorch(true);
                System.Threading.Thread.Sleep(1000);
                SetTorch(false);
                System.Threading.Thread.Sleep(1000);
                SetTorch(true);
                System.Threading.Thread.Sleep(1000);
                SetTorch(false);
                System.Threading.Thread.Sleep(1000);
            }
            // The torch is off and reported idle before RunWorkerCompleted can start the worker
            // again.
            StopTorch();
            Logging.WriteLogEntry("Sos_Worker_DoWork", 0, true);


        }

        internal static void CancelAlarmCentral()
        {
            CallHelper.CancelActiveCall();
        }

        internal static void CallAlarmCentral()
        {
            // Dials the alarm central through CallHelper, with a fixed number and display name.
            CallHelper.MakeCall("0800000000", "Syvonia Larmcentral", true);
        }

 
    }
    
}
