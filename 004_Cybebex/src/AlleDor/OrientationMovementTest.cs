/*
 * Records orientation sensor readings, shows them, and saves or emails them as a CSV file. The
 * live listener is kept in the shared slot AndroidHelpers.sensorreceiver, and the collected text
 * is kept in ConfClass.SENSORDATA. Turning the toggle on replaces any existing listener and clears
 * the collected data. Turning it off stops the listener and asks for a file name for the save.
 * While the activity is resumed, it subscribes to ConfClass.orcallback and appends each reading to
 * the text view on the UI thread. Sending first stops recording through the toggle, then writes
 * the data to a new timestamped file and attaches that file to a mailto intent.
 */
using TeltaLix;
using System;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using static TeltaLix.MobComm;
using GartaTec;
using Java.Util;
using Android.Text.Util;
using Android.Provider;
using Android.Net;
using Cybebex;
using System.IO;





namespace AlleDor
{
    [Activity(Label = "OrientationMovementTest")]			
    public class OrientationMovementTest : Activity
    {
        private Button senddebugdata;
        private ToggleButton debugonoff;     
        private TextView debugdata;
        private Button clearbugdata;
        /// <summary>
        /// Set to this activity in OnCreate and held statically.
        /// </summary>
        private static Context contextmsgbox;
		/// <summary>
		/// Holds the last path the FileName getter built; the save callback's parameter named
		/// filename hides this field inside that lambda.
		/// </summary>
		String filename = String.Empty;

		/// <summary>
		/// Each read builds a fresh path and may create the directory. It tries Logging.path first,
		/// then the public Documents folder, then Downloads, then the Personal folder. Colons in
		/// the current date string become dashes, so a date part like 10:15 becomes 10-15 in the
		/// name.
		/// </summary>
		public string FileName { get{
				string downloaddir = Logging.path;

				if (String.IsNullOrWhiteSpace (downloaddir)) {
					downloaddir = Android.OS.Environment.GetExternalStoragePublicDirectory (Android.OS.Environment.DirectoryDocuments).AbsolutePath;

				}
				if (String.IsNullOrWhiteSpace (downloaddir)) {
					downloaddir = Android.OS.Environment.GetExternalStoragePublicDirectory (Android.OS.Environment.DirectoryDownloads).AbsolutePath;

				}
				if (String.IsNullOrWhiteSpace (downloaddir)) {
					downloaddir = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);

				}
				if (String.IsNullOrWhiteSpace (downloaddir)) {
					downloaddir = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);

				}
				if (String.IsNullOrWhiteSpace (downloaddir)) {
					if (String.IsNullOrWhiteSpace (downloaddir)) {
						downloaddir = Android.OS.Environment.GetExternalStoragePublicDirectory (Android.OS.Environment.DirectoryDownloads).AbsolutePath;
					}
				}
				// An empty string signals failure; SendDebugLog checks for it before writing.
				if (String.IsNullOrWhiteSpace (downloaddir)) {
					MessageBox.Toasta (this, "downloaddir is invalid contact Cybebex", ToastLength.Long);
					Logging.WriteLogEntry ("downloaddir is invalid contact Cybebex");
					return String.Empty;
				}

				Logging.WriteLogEntry("downloaddir is " + downloaddir,0,true);

				// A failure to create the directory is only logged; later writes to this path then
				// fail inside their own try blocks.
				if (!Directory.Exists (downloaddir)) {
					try{
					Directory.CreateDirectory (downloaddir);
					}catch(Exception ex) {
						Logging.WriteLogEntry(ex,"CreateDirectory " + downloaddir);
					}
				}

				filename = System.IO.Path.Combine (downloaddir, 
					@"SensorData_" + MConvert.GetCurrentDate().Replace(':','-') + ".csv");

				Logging.WriteLogEntry("filename is " + filename,0,true);

				return filename;
			}
		}

		public void LoggingAlertCallback(String msg) {
		}

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");

            if (this.ActionBar != null)
            {
                this.ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
            }
            SetContentView(CybebexRes.getResId("OrientationMovementTest", this, CybebexRes.ResourceTypes.layout));
            contextmsgbox = this;

            senddebugdata = FindViewById<Button>(CybebexRes.getResId("senddebugdata", this, CybebexRes.ResourceTypes.id));
            clearbugdata = FindViewById<Button>(CybebexRes.getResId("clearbugdata", this, CybebexRes.ResourceTypes.id));
            debugonoff = FindViewById<ToggleButton>(CybebexRes.getResId("debugonoff", this, CybebexRes.ResourceTypes.id));
            debugdata = FindViewById<TextView>(CybebexRes.getResId("debugdata", this, CybebexRes.ResourceTypes.id));
            
            debugdata.Text = ConfClass.SENSORDATA;
            debugdata.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));

			debugonoff.Checked = ConfClass.orientationmovementactive;
		
            // Click fires after the toggle has flipped, so Checked already holds the new state.
            debugonoff.Click += (sender, e) =>
            {
				
				ConfClass.orientationmovementactive = debugonoff.Checked;
				if (ConfClass.orientationmovementactive)
                {
                    // The old listener is stopped and disposed before it is replaced, so the
                    // shared slot never leaves an earlier listener running.
                    if(AndroidHelpers.sensorreceiver != null) {
                        AndroidHelpers.sensorreceiver.Stop();
                        AndroidHelpers.sensorreceiver.Dispose();
                        AndroidHelpers.sensorreceiver = null;
                    }
                    AndroidHelpers.sensorreceiver = new OrientationListener();
                    AndroidHelpers.sensorreceiver.Start();
                    MessageBox.Toasta(this, "Clearing Data and Starting Sensors", ToastLength.Short);
					// Starting a new run throws away any data collected earlier.
					ConfClass.SENSORDATA = string.Empty;
					debugdata.Text = "";
                    
                }
                else
                {
                   
                    MessageBox.Toasta(this, "Stopping Sensors", ToastLength.Short);
                    AndroidHelpers.sensorreceiver.Stop();
					// Only the directory, the extension and a default base name come from the
					// generated path; the name the user enters replaces that base name.
					string basename = System.IO.Path.GetFileName(FileName);
					string filenamenamexext=System.IO.Path.GetFileNameWithoutExtension(basename) ;
					string fileext = System.IO.Path.GetExtension(basename);
					string filepath = System.IO.Path.GetDirectoryName (FileName);
					// The entered name gets the extension added, so an entry of walk1 is saved as
					// walk1.csv in the generated directory; the empty handler does nothing.
					MAsk.Input ("Orientationdata","Save file?", (string filename) => {

						// Nothing is written when there is no data.
						if (!String.IsNullOrWhiteSpace(ConfClass.SENSORDATA)) {
							string fullfilename = System.IO.Path.Combine (filepath, filename);
						fullfilename = fullfilename + fileext;
						try{
							// The old file is deleted so the write replaces it; a failed delete is
							// logged and the write still goes ahead.
							MFile.Delete(fullfilename);
						}catch(Exception Ex){
							Logging.WriteLogEntry("MFile.Delete" + Ex.Message,0,true);

						}

						try {
								Logging.WriteLogEntry("MFile.WriteAllText",0,true);
								MFile.WriteAllText (fullfilename, ConfClass.SENSORDATA);
								MessageBox.Show(this, "Saved in " + fullfilename);
						} catch (IOException ex) {
								Logging.WriteLogEntry (ex, "MFile.WriteAllText",0,true);
								MessageBox.Toasta (this, ex.Message);
							} catch (Exception ex) {
							Logging.WriteLogEntry (ex, "MFile.WriteAllText",0,true);
							MessageBox.Toasta (this, ex.Message);
						}		
						}
			}, (object sender2, EventArgs e2) => {}, filenamenamexext, "egendef", this);
				}
            };

            // Clears both the stored data and the display, but leaves the sensors in whatever
            // state they are in.
            clearbugdata.Click += (sender, e) =>
            {
                ConfClass.SENSORDATA = "";
                debugdata.Text = "";
            };

			// Removing the handler before adding it keeps it attached at most once.
			senddebugdata.Click -= SendDebugLog;
            senddebugdata.Click += SendDebugLog;

        }

        public void SendDebugLog(object sender, EventArgs e)
        {
			// On a ToggleButton, PerformClick flips Checked and raises Click, so this runs the off
			// branch above: it stops the sensors and also opens the save prompt.
			if (ConfClass.orientationmovementactive) {
				debugonoff.PerformClick();
			}

			// FileName is read once here, so the file that is written and the attached URI point
			// to the same path.
			string sendfilename = FileName;
			if (String.IsNullOrWhiteSpace(sendfilename)) {
				Logging.WriteLogEntry ("Invalid Filename",0,true);
				MessageBox.Show (this, "Invalid Filename");
				return;
			}

            // The email is addressed to the current user's own address.
            Intent emailIntent = new Intent(Intent.ActionSendto, Android.Net.Uri.FromParts("mailto", StatusDataHandler.myuserstatus.email, null));

            // With no collected data, the chooser still opens, but without an attachment.
            if ( !String.IsNullOrWhiteSpace(ConfClass.SENSORDATA))
            {

                    try
                    {
						// Write errors are only logged; the URI below is attached even when the
						// write failed.
						MFile.Delete(sendfilename);

						Cybebex.Logging.WriteLogEntry("MFile.WriteAllText",0,true);
						MFile.WriteAllText (sendfilename, ConfClass.SENSORDATA);

                    }
					catch (IOException ex)
					{
						Logging.WriteLogEntry(ex, "MFile.WriteAllText",0,true);
					}
					catch (Exception ex)
					{
						Logging.WriteLogEntry (ex, "MFile.WriteAllText",0,true);
					}
						
                    // The attached path is the same one the file was just written to.
                    Android.Net.Uri uri = Android.Net.Uri.FromFile(new Java.IO.File(sendfilename));
                        

                    emailIntent.PutExtra(Android.Content.Intent.ExtraStream, uri);

            }
                this.StartActivity(Intent.CreateChooser(emailIntent, "Send email..."));
        }


		/// <summary>
		/// Handles each reading from ConfClass.orcallback and moves the UI update onto the UI
		/// thread. Each reading adds a line such as 0.5,9.7,-0.1 followed by the timestamp ticks.
		/// Any exception from the view is swallowed.
		/// </summary>
		void ConfClass_Orcallback (float x, float y, float z, DateTime ts)
		{
			RunOnUiThread (() => {
				try {
					debugdata.Append ("\n" + x + "," + y + "," + z + "," + ts.Ticks);
					debugdata.ScrollTo (0, debugdata.LineCount);
				} catch {
				}

			});
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}

        protected override void OnResume()
        {
			// Subscribing here and unsubscribing in OnPause means only a resumed instance receives
			// readings, and never more than once.
			ConfClass.orcallback += ConfClass_Orcallback;
            base.OnResume();
        }

		protected override void OnPause ()
		{
			ConfClass.orcallback -= ConfClass_Orcallback;
			base.OnPause ();
		}

		protected override void OnStop ()
		{
			base.OnStop ();
		}
    }
}
