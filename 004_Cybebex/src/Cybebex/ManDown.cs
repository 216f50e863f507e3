using System;
using System.Globalization;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Net;
using Android.Content.PM;
using Android.Util;
using Android.Telephony;
using Android.Gms.Common;
using Android.Hardware;


using TeltaLix;
using System.Timers;

namespace Cybebex
{
	/// <summary>
	/// Fall detector fed with accelerometer samples. It keeps three bounded logs: level changes,
	/// samples beyond the thresholds for fall analysis (D), and text messages (G).
	/// </summary>
	public static class ManDown
	{		
		public static string Version = "ManDownV3.0";
		public static string CompileDate = "2017-04-13 19:11";

		/// <summary>
		/// Zero means no sample seen yet. The first sample sends "Start" instead of "Alive".
		/// </summary>
		public static long LastAlive = 0;    // last time we told central that we are still alive

		/// <summary>
		/// Subtracted from the measured magnitude, so a device at rest reads about 0. It can be
		/// replaced by the $NormAcc parameter.
		/// </summary>
		public static float NormAcc = 9.63f;

		// all values in m/sec2 are related to earth normal gravity acceleration = 9.63

		public static float[] HitLimits = new float[9] { 15f, 13f, 11f, 9f, 8f, 7f, 3f, 1f, 0f };
		/// <summary>
		/// HitDescr and FallDescr are indexed like HitLimits and FallLimits. $LimitH and $LimitF
		/// always set a limit and its description together.
		/// </summary>
		public static string[] HitDescr = new string[9] { "HitDisaster", "HitHard", "Hitting", "Stumble", "Running", "Walking", "Moving", "Undefined", "Static" };

		/// <summary>
		/// Must stay sorted from most negative up to 0, because the scan takes the first limit the
		/// value is below.
		/// </summary>
		public static float[] FallLimits = new float[9] { -9f, -7f, -5f, -3f, -2f, -1f, -0.3f, -0.1f, 0f };		// this is acceleration i.e. negative
		public static string[] FallDescr = new string[9] { "Free Fall", "Falling Fast", "Falling", "Stumble", "Running", "Walking", "Moving", "Undefined", "Static" };



		/// <summary>
		/// These four lists are parallel. Every Add and RemoveAt must touch all of them so their
		/// indexes stay aligned.
		/// </summary>
		public static List<long> logtime = new List<long>();
		public static List<float> loglevel = new List<float>();
		public static List<string> logdescr = new List<string>();
		public static List<float> logacc = new List<float>();
		public static int logmaxsize = 100;
		/// <summary>
		/// The same holds for the five D lists and for the two G lists.
		/// </summary>
		public static List<long> logtimeD = new List<long>();								// this is the log for mandown analysis
		public static List<float> loglevelD = new List<float>();
		public static List<string> logdescrD = new List<string>();
		public static List<float> logaccD = new List<float>();
		public static List<bool> logreportedD = new List<bool>();
		public static int logmaxsizeD = 50;

		public static List<long> logtimeG = new List<long>();
		public static List<string> logtextG = new List<string>();
		public static int logmaxsizeG = 100;

		public static int DoMonitoring = 1;        // we do monitoring or not
		public static string returnMessage = "";

		public static string FallType;        // A or B

		public static int DoFallAnalysis = 1;        // we do fallanalysis or not
		public static float HitTreshold = 11f;    // if we see a value here for first time we do some extra analysis (in short we are going loggging)
		public static float FallTreshold = -5f;    // idem
		public static float HitSignificant = 7f;   // idem
		public static float FallSignificant = -2f;    // idem

		/// <summary>
		/// Timestamps are in 100-nanosecond ticks, matching new DateTime(ticks): 10,000,000 ticks
		/// are one second.
		/// </summary>
		public static long Second = 10000000L;
		public static long TenSeconds = 100000000L;
		public static long TwoSeconds = 20000000L;

		public static float totacc = 0f;
		public static float checklevel = 0f;


		public static string FallDate;
		public static string HitDate;

		public static float FallValue;
		public static float HitValue;

		public static long LastHit;
		public static long LastTime;
		public static float LastLevel;
		public static string LastDescr;
		public static float LastAcc;
		private const Double EPSILON = 0.0000000000000002220446049250313;



		public static OrientationMovementCallback orcallback;
		public static OrientationLoggingCallback logcallback;

		public static void CallManDown ()
		{
			if (orcallback != null) {
				orcallback();
			}
		}

		/// <summary>
		/// Example with defaults: (0, 0, 20) gives magnitude 20 and acc 20 - 9.63 = 10.37, which is
		/// level 9, "Stumble". Since 9 &gt;= HitSignificant 7 it enters the change log, but 9 &lt;
		/// HitTreshold 11, so no fall analysis runs.
		/// </summary>
		public static void CheckManDown (float x, float y, float z, long current)
		{

			if (DoMonitoring == 0) {
				return;
			}


			// while the activity is running normally we do periodically a signal to central that we are still operational

			if (LastAlive == 0) {
				LastAlive = current;
				TellCentral ("Start", current);		// Start uses the same method of communication (Alive) but will have its own message type

			} else if (current > LastAlive + TwoSeconds) {
				LastAlive = current;
				TellCentral ("Alive", LastAlive);
			}


			// calculate the planar acc that we see then compare that to the general norm (normal gravity acceleration)

			float acc = 0;
			Double xf = x;
			Double yf = y;
			Double zf = z;
			Double pl2 = (xf * xf) + (yf * yf) + (zf * zf);							// always >= 0

			float planacc = (float)Math.Sqrt(pl2);						// always >= 0
			acc = planacc - NormAcc;									//  neutral = 0, hit > 0, fall < 0
		
			// now determine at what level we see the movements (hit + or fall -)

			string descr = "";
			float lvl = 0;
			if (acc > 0) {															// any number greater than zero is a hit
				// HitLimits must stay sorted from high to low, because the first limit acc reaches
				// wins. The final 0 means every positive acc gets a level.
				for (int i = 0; i <= 8; i++) {
					if (acc >= HitLimits [i]) {
						lvl = HitLimits [i];							// we save the level we are at without the sign (it's always a hit)

						descr = HitDescr [i];

						LastTime = current;
						LastLevel = lvl;
						LastDescr = descr;
						LastAcc = acc;

						break;
					}
				}
			}

			if (acc < 0) {												// all the negative values (any number < 0) is a fall
				for (int i = 0; i <= 8; i++) {
					// The comparison is strict: acc of exactly -9 is not below -9, so it lands on
					// -7, "Falling Fast".
					if (acc < FallLimits [i]) {
						lvl = FallLimits [i];							// we save the level we are at without the sign (it's always a fall)

						descr = FallDescr [i];

						LastTime = current;
						LastLevel = lvl;
						LastDescr = descr;
						LastAcc = acc;

						break;
					}
				}
			}

			// call it what we can always expect statis and set it here seperately
			if (acc < 0.2 && acc > -0.2) {
				// Overrides both loops for values between -0.2 and 0.2. For example, -0.15 first
				// matches -0.1, "Undefined", and is reset here to 0, "Static".
				lvl = 0;
				descr = "Static";

				LastTime = current;
				LastLevel = lvl;
				LastDescr = descr;
				LastAcc = acc;						// save the last aacelleration on the stack
			}

			// Level 0 is logged as well, so the change log records returns to rest.
			if (lvl >= HitSignificant || lvl <= FallSignificant || lvl == 0) {

				// Trims at logmaxsize - 1, so with the default of 100 the list never holds more
				// than 99 entries. The D log is bounded the same way, at 49.
				if (logtime.Count == logmaxsize - 1) {
					logtime.RemoveAt (0);
					loglevel.RemoveAt (0);
					logdescr.RemoveAt (0);
					logacc.RemoveAt (0);
				}

				Boolean rep = false;

				// Only level changes are appended, so a run of samples at the same level leaves
				// one entry. EPSILON is the double machine epsilon.
				if (Math.Abs(lvl - checklevel) > EPSILON) {
					checklevel = lvl;
					logtime.Add (current);
					loglevel.Add (lvl);
					logdescr.Add (descr);
					logacc.Add (planacc);
				}



				// With the defaults of 11 and -5, only these samples feed the D log used by the
				// fall analysis.
				if (lvl >= HitTreshold || lvl <= FallTreshold) {

					if (logtimeD.Count == logmaxsizeD - 1) {			// the logging for mandown analysis 
						logtimeD.RemoveAt (0);
						loglevelD.RemoveAt (0);
						logdescrD.RemoveAt (0);
						logaccD.RemoveAt (0);
						logreportedD.RemoveAt (0);
					}
					logtimeD.Add (current);
					loglevelD.Add (lvl);
					logdescrD.Add (descr);
					logaccD.Add (planacc);
					logreportedD.Add (rep);

					// Analysis runs only on a hit and only when FallType is exactly "A" or "B".
					// While FallType is unset, no mandown is reported.
					if (lvl >= HitTreshold) {
						if (FallType == "A") {
							FallTypeA ();
						}
						if (FallType == "B") {
							FallTypeB ();
						}
					}

				}
			}
		}

		/// <summary>
		/// The newest D entry is the hit. The loop scans that entry and the 20 before it, newest
		/// first, for a level at or below FallTreshold; for example, hitindex 30 checks entries 30
		/// down to 10. Without such a fall it returns false and reports nothing.
		/// </summary>
		public static bool FallTypeA ()
		{

			// The FallType A first checks for data bnefore the hit (HitTreshold we enetered with a greater than tools when we came here

			int hitindex = logtimeD.Count - 1;
			long hittime = logtimeD [hitindex];
			float hitlevel = loglevelD [hitindex];

			int fallindex = -99;
			float falllevel = (float)0.0;
			LastHit = hittime;

			WriteLog (0, "FallType A used");
			for (int i = hitindex; i >= hitindex - 20; i--) {										// we look back over 20 samples (all located before the hit)				
				if (i < 0) {																		// if we go back outside the list we stop (<0)
					break;
				}
				if (loglevelD [i] <= FallTreshold && !logreportedD [i]) {					// if we see a value for the first time which is equal too or higher than the treshold we indicate this for fall level
					fallindex = i;
					falllevel = loglevelD [i];
					break;
				}
			}


			if (fallindex == -99) {																// we found no fallindex which indicates that the hit was too high-> false
				return false;
			}

			// at this poin we have found the ideal fallindex (the moment the fall started)

			for (int i = 0; i <= hitindex; i++) {											// all entries up to the hit are reported, so a later hit does not find this fall again
				logreportedD [i] = true;
			}
			WriteLog (0, "fallindex: " + fallindex.ToString ());
			WriteLog (0, "hitindex: " + hitindex.ToString ());

			hittime = logtimeD [hitindex];
			string hittimes = ConvertDT (new DateTime (hittime));

			HitDate = hittimes;
			HitValue = hitlevel;

			returnMessage = "ManDown: fallindex: " + fallindex.ToString () + "  hitindex: " + hitindex.ToString () + " HitTime:  " + hittimes + "  Fall level: " + falllevel.ToString () + "  HitLevel:  " + hitlevel.ToString () + "  Type A";

			WriteLog (hittime, returnMessage);
			TellCentral ("Mandown", hittime);											// and inform central that have detected a mandown activity
			return true;

		}



		/// <summary>
		/// Reports every hit at or above HitTreshold as mandown without looking for a preceding
		/// fall, and always returns true.
		/// </summary>
		public static bool FallTypeB ()
		{


			int hitindex = logtimeD.Count - 1;
			long hittime = logtimeD [hitindex];
			float hitlevel = loglevelD [hitindex];


			WriteLog (0, "FallType B used");


			hittime = logtimeD [hitindex];											// this is the system time we detected the fall
			string hittimes = ConvertDT (new DateTime (hittime));

			HitDate = hittimes;
			HitValue = hitlevel;

			returnMessage = "ManDown: fallindex not used   hitindex: " + hitindex.ToString () + " HitTime:  " + hittimes + "  HitLevel:  " + hitlevel.ToString () + "  Type B";

			WriteLog (hittime, returnMessage);

			TellCentral ("Mandown", hittime);											// and inform central that have detected a mandown activity
			return true;

		}




		/// <summary>
		/// Zero-pads to width 2 or 3, so 7 becomes "07" or "007". Any other width gives "??".
		/// </summary>
		public static string padding (int val, int sz)
		{
			string hstring = "";
			if (sz == 2) {
				if (val < 10) {
					hstring = "0" + val.ToString ();
					return hstring;
				} else {
					hstring += val.ToString ();
					return hstring;
				}
			} 
			if (sz == 3) {
				if (val < 10) {
					hstring = "00" + val.ToString ();
					return hstring;
				} else if (val < 100) {
					hstring = "0" + val.ToString ();
					return hstring;
				} else {
					hstring += val.ToString ();
					return hstring;
				}
			}
			return "??";
		}

		/// <summary>
		/// The format is year-MM-dd HH:mm:ss:fff, with a colon rather than a dot before the
		/// milliseconds.
		/// </summary>
		public static string ConvertDT (DateTime timestamp)
		{

			int y = timestamp.Year;
			int m = timestamp.Month;
			int d = timestamp.Day;
			int hh = timestamp.Hour;
			int mm = timestamp.Minute;
			int ss = timestamp.Second;
			int third = timestamp.Millisecond;

			string hstring = "";


			string outs = y.ToString () + "-";
			hstring = padding (m, 2);
			outs = outs + hstring + "-";
			hstring = padding (d, 2);
			outs = outs + hstring + " ";
			hstring = padding (hh, 2);
			outs = outs + hstring + ":";
			hstring = padding (mm, 2);
			outs = outs + hstring + ":";
			hstring = padding (ss, 2);
			outs = outs + hstring + ":";
			hstring = padding (third, 3);
			outs = outs + hstring;

			return outs;

		}

		/// <summary>
		/// Only "Mandown" leaves a trace, as a line in the G log. "Start" and "Alive" have no
		/// effect here.
		/// </summary>
		static void TellCentral (String MessageType, long current)
		{

			if (MessageType == "Mandown") {							// when Mandown is detected 
				WriteLog (current, "  To Central:   " + MessageType);
			}

		}

		/// <summary>
		/// Lines are semicolon separated with the name first. Numbers parse with the invariant
		/// culture, so a dot is the decimal separator on every device. A missing field, a bad
		/// number or an index outside 0..8 throws.
		/// </summary>
		public static void Getparms (String line)												// this is a different line and format in the file
		{

			string paramname;

			string[] words = line.Split (';');
			paramname = words [0];																// always the case for different formats

			// Accepts only "On" or "Off". Any other value keeps the current setting but is still
			// logged.
			if (paramname == "$Monitor") {
				if (words [1] =="On"){
					DoMonitoring = 1;
				}
				if (words [1] == "Off"){
					DoMonitoring = 0;
				}
				WriteLog (0, "parm: updated " + paramname + " : " + DoMonitoring.ToString ());
			}

			if (paramname == "$FallType") {																// format $parmname;value
				FallType = words [1];
				WriteLog (0, "parm updated " + paramname + " : " + FallType);
			} else if (paramname == "$NormAcc") {
				NormAcc = float.Parse(words[1], CultureInfo.InvariantCulture.NumberFormat);
				WriteLog (0, "parm updated " + paramname + " : " + NormAcc.ToString());
			} else if (paramname == "$LimitF") {														// $parmnam;index;value's;descr
				// New $LimitF and $LimitH values must keep the sort order that the scans in
				// CheckManDown rely on.
				int index = int.Parse(words [1], CultureInfo.InvariantCulture.NumberFormat);
				FallLimits [index] = float.Parse(words [2], CultureInfo.InvariantCulture.NumberFormat);
				FallDescr [index] = words [3];
			} else if (paramname == "$LimitH") {														// $parmnam;index;value's;descr
				int index = int.Parse(words [1], CultureInfo.InvariantCulture.NumberFormat);
				HitLimits [index] = float.Parse(words [2], CultureInfo.InvariantCulture.NumberFormat);
				HitDescr [index] = words [3];
			} else if (paramname == "$HitTreshold") {													// format $parmname;value
				HitTreshold = float.Parse(words [1], CultureInfo.InvariantCulture.NumberFormat);
			} else if (paramname == "$FallTreshold") {													// format $parmname;value
				FallTreshold = float.Parse(words [1], CultureInfo.InvariantCulture.NumberFormat);
			} else if (paramname == "$HitSign") {														// format $parmname;value
				HitSignificant = float.Parse(words [1], CultureInfo.InvariantCulture.NumberFormat);
			} else if (paramname == "$FallSign") {														// format $parmname;value
				FallSignificant = float.Parse(words [1], CultureInfo.InvariantCulture.NumberFormat);
			} 
		}

		public static void WriteLog (long dt, string message)
		{
			// Bounded to logmaxsizeG - 1 entries, 99 by default, dropping the oldest first.
			if (logtimeG.Count == logmaxsizeG - 1) {
				logtextG.RemoveAt (0);
				logtimeG.RemoveAt (0);
			}
			logtimeG.Add(dt);
			logtextG.Add (message);
		}

		public static string Moduleinfo()
		{
			string info = Version + "  " + CompileDate;
			WriteLog (0, info);
			return info;
		}
	}

}
