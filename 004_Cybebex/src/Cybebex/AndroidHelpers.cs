/*
 * Provides Android-side static helpers for a status-driven app. It turns a user's UserStatus,
 * looked up by id in StatusDataHandler.colleguesstatus, into round avatar bitmaps with an
 * availability-colored ring, and it fills status lines and a row of device-status icons. It also
 * plays configured sounds and stores settings in the "nextG" shared preferences. Avatars flow from
 * the userid overloads through SetUserStatusPic into getCroppedBitmap, which disposes the bitmap
 * it is handed. Init wires this class's methods into logging, connection, dialing, attachment and
 * reachability callbacks of other classes, removing each named handler before adding it. Several
 * of those callbacks read the static mainactivity and skip or fall back when it is null.
 */
using System;
using System.Text;
    using Android.Util;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System.Net.Http;
using Android.Accounts;
using Android.Runtime;
using Android.OS;
using TeltaLix;
using static TeltaLix.MobComm;
using GartaTec;
using AlleDor;
using Android.Gms.Common.Data;
using Java.Lang;
using Android.App;
using Android.Media;
using Xamarin.Contacts;
using Android.Graphics.Drawables;
using Android.Webkit;


namespace Cybebex
{
	public static partial class AndroidHelpers
	{
		/// <summary>
		/// Process-wide static flags and binder reference; every caller shares the same values.
		/// </summary>
		public static bool isBound = false;
		public static bool GUIIsRunning  = false;
		public static CybebexServiceV2Binder binder = null;
        public static bool PauseInternal = true;
        /// <summary>
        /// Evaluated once when the class is first initialized: true on API level 19 (KitKat) and
        /// above.
        /// </summary>
        public static bool isKitKat = Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat;
        /// <summary>
        /// Backing field is public too; the mainactivity property adds no logic, so writing either
        /// has the same effect.
        /// </summary>
        public static Activity _mainactivity;
        /// <summary>
        /// Read by GetVersionInfo, AddAttachmentCallBack, CheckReachability and HandleMexCallBack;
        /// while it is null, the first two leave their fields at their defaults and
        /// CheckReachability falls back to Application.Context.
        /// </summary>
        public static Activity mainactivity
		{
			get
			{
				return _mainactivity;
			}
			set
			{
				_mainactivity = value;	
			}
		}
		/// <summary>
		/// Looks the user up with GetStatusByUserid and renders through the UserStatus overload;
		/// with no status list or no match it returns the plain "user" drawable, decoded without
		/// cropping or ring.
		/// </summary>
		public static Bitmap GetUserStatusPic(Context context, string userid)
		{
            if (StatusDataHandler.colleguesstatus != null)
            {
                var us = StatusDataHandler.colleguesstatus.GetStatusByUserid(userid);
                if (us != null)
                {
                    return GetUserStatusPic(context, us);
                }
            }
		    return BitmapFactory.DecodeResource(context.Resources,CybebexRes.getResId("user",context,CybebexRes.ResourceTypes.drawable));
		}

        /// <summary>
        /// Colors the status line, then picks the avatar source by user type and always ends by
        /// setting a cropped bitmap on imgbut unless an earlier branch returned.
        /// </summary>
        public static void SetUserStatusPic(Context context, UserStatus vstatus, ImageView imgbut, LinearLayout statusline, int width = 0, int height = 0,bool addcustom = false,bool addtext = false,bool addcircle = false)
		{
            // Made visible first, so an image hidden earlier shows again whichever branch sets the
            // bitmap.
            imgbut.Visibility = ViewStates.Visible;
            // Any exception while coloring the status line is swallowed, so the avatar below is
            // still set.
            try
			{
                if (vstatus != null)
                {
                    statusline.SetBackgroundResource(LayoutHelper.StatusLineFromAvailability(vstatus.Available.ToInt()));
                }
                else
                {
                    // With no status the line uses the NotApplicable color.
                    statusline.SetBackgroundResource(LayoutHelper.StatusLineFromAvailability(CybebexStatus.NotApplicable));
                }
			}
			catch (System.Exception)
			{
			}


            if (vstatus != null)
            {
                if (vstatus.Available != null)
                {
                    // For these four user types the phonebook picture is used when present, else
                    // the default icon; passing vstatus with availability -1 lets getCroppedBitmap
                    // take the ring color from vstatus.Available.
                    if (vstatus.UserType == CybebexUserTypes.Ecommuser || vstatus.UserType == CybebexUserTypes.IVR || vstatus.UserType == CybebexUserTypes.UMServerAutoattendant || vstatus.UserType == CybebexUserTypes.DEVICE)
                    {
                        if (vstatus.phonebookpic != null)
                        {
                            imgbut.SetImageBitmap(getCroppedBitmap(BitmapHelpers.FromByteArray(vstatus.phonebookpic), width, vstatus,-1,addtext,addcircle));
                        }
                        else
                        {
                            imgbut.SetImageBitmap(getCroppedBitmap(CybebexRes.GetImageBitmap("user", context), width,vstatus,-1,addtext,addcircle));
                        }
                        return;
                    }
                    else if (vstatus.UserType == CybebexUserTypes.ActivityGroup)
                    {
                        if (vstatus.phonebookpic != null)
                        {
                            try
                            {
                                imgbut.SetImageBitmap(getCroppedBitmap(BitmapHelpers.FromByteArray(vstatus.phonebookpic),width, vstatus, -1, addtext,addcircle));
                            }
                            catch (System.Exception ex)
                            {
                                // A failed decode or crop is logged and the method still returns,
                                // leaving imgbut's previous image in place.
                                Logging.WriteLogEntry(ex, "SetImageBitmap");
                            }
                            return;
                        }
                    }
                }
            }
            // Reached for a null status, a null Available, other user types, or an ActivityGroup
            // without a picture. No UserStatus is passed, so any ring color comes from
            // StatusColorFromAvailability(2) and addtext draws nothing.
            imgbut.SetImageBitmap(getCroppedBitmap(CybebexRes.GetImageBitmap("user", context),width, null, 2,addtext,addcircle));
        }

        /// <summary>
        /// Converts density-independent pixels to pixels, truncating toward zero; on a screen with
        /// density 2.0, val 24 gives 48.
        /// </summary>
        public static int FromDp(Context context, int val)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, val, context.Resources.DisplayMetrics);
        }

        /// <summary>
        /// Same as FromDp but with the scaled density, which also reflects the user's font-size
        /// setting.
        /// </summary>
        public static int FromSp(Context context, int val)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, val, context.Resources.DisplayMetrics);
        }

        /// <summary>
        /// Returns a new ARGB_8888 bitmap cropped to a circle, optionally ringed in a status color.
        /// Ownership: the input bitmap and any scaled copy are disposed in the finally block, so
        /// callers must not use the input afterwards. A null input returns null, and a failure
        /// while drawing returns null after logging.
        /// </summary>
        public static Bitmap getCroppedBitmap(Bitmap bitmap,int width =0,UserStatus us = null,int availability = -1,bool addtext = false,bool addcircle = false)
        {
            if (bitmap == null)
            {
                return bitmap;
            }
            Bitmap re = null;
            Paint paint = null;
            Paint avpaint = null;
            Rect rect = null;
            Canvas canvas = null;
            Bitmap roundImage = null;
            BitmapShader shader = null;
            try
            {

                // A non-zero width scales to a width-by-width square, so a non-square source is
                // stretched.
                if (width != 0)
                {
                    try
                    {
                        re = Bitmap.CreateScaledBitmap(bitmap, width, width, false);
                    }
                    catch (System.Exception ex)
                    {
                        ConfClass.Debug(ex.Message);
                        re = bitmap;
                        bitmap.Dispose();
                        return re;
                    }
                }
                else
                {
                    re = bitmap;
                }
                // Output has the same size as the working bitmap and starts fully transparent.
                roundImage = Bitmap.CreateBitmap(re.Width, re.Height, Bitmap.Config.Argb8888);
                canvas = new Canvas(roundImage);

                paint = new Paint();
                paint.AntiAlias = true;
                paint.FilterBitmap = true;
                paint.Dither = true;

                // Sizes come from the width only. Integer divisions happen before the float
                // conversion: for width 100, radiusdec = 4, radius = 50 and cradius = 50 - 0 - 4 =
                // 46; for widths under 25, radiusdec is 0 and no ring width remains.
                int diameter = re.Width;
                float radiusdec = diameter / 25;
                float leftadjust = 0;
                float radius = diameter / 2;
                float cradius = (re.Width / 2) - leftadjust - radiusdec;
                float cradiusx = cradius;
                rect = new Rect(0, 0, diameter, diameter);
                // With a ring, the clip circle shrinks: 46 - 4 + 2 = 44. A stroke of width 4
                // centered on radius 46 spans 44 to 48, so the picture ends where the ring begins.
                if (addcircle)
                {
                    if (us != null || availability != -1)
                    {
                        cradiusx = cradiusx - radiusdec + (radiusdec / 2);
                    }
                }
                canvas.DrawARGB(0, 0, 0, 0);
                paint.SetStyle(Paint.Style.Fill);
                // Only the opaque alpha of this fill matters; its color is replaced by the bitmap
                // in the SrcIn step.
                paint.Color = Color.ParseColor("#7f00ff");

                //draw circle
                canvas.DrawCircle(radius, radius, cradiusx, paint);
                // SrcIn keeps the bitmap's pixels only where the circle was painted, which
                // produces the round crop.
                paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
                canvas.DrawBitmap(re, rect, rect, paint);
                if (addcircle)
                {
                    if (us != null || availability != -1)
                    {
                        // The ring is painted with Overlay blending, so its final color depends on
                        // both the status color and the pixels beneath.
                        paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.Overlay));
                        // A supplied UserStatus takes precedence over the availability argument.
                        int pavailability = availability;
                        if (us != null)
                        {
                            pavailability = us.Available.ToInt();
                        }

                        paint.Color = StatusColorFromAvailability(pavailability);

                        paint.SetStyle(Paint.Style.Stroke);
                        // Stroke width equals radiusdec and is centered on cradius, which places
                        // the ring just outside the cropped picture.
                        paint.StrokeWidth = radiusdec;
                        canvas.DrawCircle(radius, radius, cradius, paint);
                        if (addtext && us != null)
                        {
                            paint.SetTypeface(Typeface.Default);
                            paint.TextSize = 20;
                            paint.Color = Color.Black;
                            // Text is only reachable when addcircle is set. It reads us.Name, so
                            // a ring enabled by availability alone, with no us, gets no text.
                            string UserName = us.Name;
                            var leftmargin = (width / 2) * -1;
                            canvas.DrawText(UserName, leftmargin, width + 30, paint);
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                // Any drawing failure discards the partial output, so the method returns null.
                Logging.WriteLogEntry(ex, "getCroppedBitmap");
                if (roundImage != null)
                {
                    roundImage.Dispose();
                    roundImage = null;
                }
            }
            finally
            {
                // Runs on every path, including the early return after a scaling failure.
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
                if (re != null)
                {
                    re.Dispose();
                }
                if (paint != null)
                {
                    paint.Dispose();
                }
                if (shader != null)
                {
                    shader.Dispose();
                }
                if (avpaint != null)
                {
                    avpaint.Dispose();
                }
                if (canvas != null)
                {
                    canvas.Dispose();
                }
                if (rect != null)
                {
                    rect.Dispose();
                }
            }
            return roundImage;
            
        }

        /// <summary>
        /// Maps an availability code to a ring color: NotAvailable and NotAvailableForChat both
        /// give red. Any unlisted code, including the -1 "none" value used by getCroppedBitmap,
        /// gives white.
        /// </summary>
        internal static Color StatusColorFromAvailability(int availability)
        {
            Color paintColor;
            switch (availability)
            {
                case CybebexStatus.NotApplicable: 
                    paintColor = Color.White;
                    break;
                case CybebexStatus.NotAvailable: 
                    paintColor = Color.Red;
                    break;
                case CybebexStatus.Available: 
                    paintColor = Color.Green;
                    break;
                case CybebexStatus.DontDisturb: 
                    paintColor = Color.Blue;
                    break;
                case CybebexStatus.OutOfOffice: 
                    paintColor = Color.Yellow;
                    break;
                case CybebexStatus.NotAvailableForChat:
                    paintColor = Color.Red;
                    break;
                default: //available Not Applicable
                    paintColor = Color.White;
                    break;
            }

            return paintColor;
        }


        /// <summary>
        /// Crops to a circle at the original size with a fixed gray mask, without scaling or a
        /// ring. Unlike getCroppedBitmap, it neither disposes the input nor catches exceptions.
        /// </summary>
        public static Bitmap getCroppedBitmapx(Bitmap bitmap)
        {
            Bitmap output = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(output);
            var color = "#FF424242";
            var paint = new Paint();
            Rect rect = new Rect(0, 0, bitmap.Width, bitmap.Height);
            paint.AntiAlias = true;
            canvas.DrawARGB(0, 0, 0, 0);
            paint.Color = Color.ParseColor(color);
            // Both the center and the radius use the width for x, so a taller-than-wide bitmap is
            // clipped to a circle of the width's diameter.
            canvas.DrawCircle(bitmap.Width / 2, bitmap.Height / 2,bitmap.Width / 2, paint);
            paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
            Matrix matrix = new Matrix();
            // A scale of 1 around the center leaves the bitmap unchanged, so it is drawn at its
            // own position.
            matrix.SetScale(1, 1, rect.ExactCenterX(), rect.ExactCenterY());
            canvas.DrawBitmap(bitmap, matrix, paint);
            return output;
        }


        /// <summary>
        /// Returns null for a null drawable; any other drawable must be a BitmapDrawable, or the
        /// cast throws InvalidCastException.
        /// </summary>
        public static Drawable resize(Context context,Drawable image,int height = 30,int width = 30)
        {
			if (image == null)
			{
				return null;
            }
	        using (Bitmap b = ((BitmapDrawable)image).Bitmap)
	        {
				using (Bitmap bitmapResized = Bitmap.CreateScaledBitmap(b,height,width,false))
	            {
	                return new  BitmapDrawable(context.Resources, bitmapResized);
	            }
	        }
	    }

		/// <summary>
		/// Renders the avatar through SetUserStatusPic on throwaway views and takes the resulting
		/// bitmap. No prescale width is passed, so only a non-zero resizewidth triggers resize, and
		/// resizeheight alone has no effect.
		/// </summary>
		public static Bitmap GetUserStatusPic(Context context, UserStatus vstatus, int resizewidth = 0, int resizeheight = 0,bool addcustom = false, bool addtext = false, bool addcircle = false)
		{
			ImageView imgbut = new ImageView(context);
			LinearLayout statusline = new LinearLayout(context);
			SetUserStatusPic(context, vstatus, imgbut, statusline,0,0,addcustom,addtext, addcircle);
			Bitmap myBitmap = null;
			if (resizewidth != 0)
			{
				// resize returns a Drawable; the cast through Java.Lang.Object lets the wrapper be
				// disposed once its bitmap has been taken.
				var toy = (Java.Lang.Object)resize(context, imgbut.Drawable, resizewidth,resizeheight);
				myBitmap = ((BitmapDrawable)toy).Bitmap;
				toy.Dispose();
			}
			else
			{
                myBitmap = ((BitmapDrawable)imgbut.Drawable).Bitmap;
			}
            // The temporary views are disposed after their bitmap reference has been taken.
            imgbut.Dispose();
            statusline.Dispose();
            return myBitmap;
		}

        /// <summary>
        /// Wraps the bitmap that SetUserStatusPic sets on a throwaway view in a CircleDrawable.
        /// </summary>
        public static CircleDrawable GetUserStatusPicD(Context context, UserStatus vstatus, bool addcircle = false)
        {
            ImageView imgbut = new ImageView(context);
            LinearLayout statusline = new LinearLayout(context);
            // Name text is never drawn here because addtext keeps its default false.
            SetUserStatusPic(context, vstatus, imgbut, statusline,0,0,false,addcircle: addcircle);
            return new CircleDrawable(((BitmapDrawable)imgbut.Drawable).Bitmap);
        }

        /// <summary>
        /// Uses the same lookup as the userid GetUserStatusPic; on no match it wraps the default
        /// "user" bitmap without a status ring.
        /// </summary>
        public static CircleDrawable GetUserStatusPicD(Context context, string userid)
        {
            if (StatusDataHandler.colleguesstatus != null)
            {
                var us = StatusDataHandler.colleguesstatus.GetStatusByUserid(userid);
                if (us != null)
                {
                    return GetUserStatusPicD(context, us);
                }
            }
            return new CircleDrawable(CybebexRes.GetImageBitmap("user", context));
        }

        public static Drawable DrawableFromBytes(byte[] bytes)
        {
            // Decodes the bytes through BitmapHelpers.FromByteArray and wraps the result without a
            // Resources argument.
            return new BitmapDrawable(BitmapHelpers.FromByteArray(bytes));
        }

		/// <summary>
		/// Unlike the other userid overloads, this looks up by main user id. The null-conditional
		/// call sends a missing status list to the fallback.
		/// </summary>
		public static void SetUserStatusPic(Context context, string userid, ImageView imgbut, LinearLayout statusline, int width = 0, int height = 0,bool addcustom = false, bool addcircle = false)
		{
			var vstatus = StatusDataHandler.colleguesstatus?.GetStatusByMainUserid(userid);
			if (vstatus != null)
			{
				SetUserStatusPic(context, vstatus, imgbut, statusline,width,height,addcustom,addcircle: addcircle);
                return;
			}
            // The fallback sets only the image: the status line keeps its background and imgbut's
            // visibility is untouched.
            imgbut.SetImageDrawable(new CircleDrawable(CybebexRes.GetImageBitmap("user", context)));
            
		}

        /// <summary>
        /// Writes the user's vCard into the app's external files directory and offers it through a
        /// chooser built on a mailto SENDTO intent. Returns true whenever no exception escapes.
        /// </summary>
        public static bool SendContactInfo(UserStatus us, Context context)
        {
            Intent contactsIntent = new Intent(Intent.ActionSendto, Android.Net.Uri.FromParts("mailto",string.Empty, null));
            string vcfstring = GartaTec.MVCard.GetVCFString(us);
            string name = us.Name;
            Java.IO.File path = context.GetExternalFilesDir(null);
            Java.IO.File letDirectory = new Java.IO.File(path, name + ".vcf");
            // Removes a leftover "<name>.vcf". CreateTempFile then inserts a generated number
            // between prefix and suffix, so the new file has a different name.
            if (letDirectory.Exists())
            {
                letDirectory.Delete();
            }
            // Java's CreateTempFile rejects a prefix shorter than three characters, so a user name
            // of one or two characters throws here.
            Java.IO.File file = Java.IO.File.CreateTempFile(name, ".vcf", path);

            Java.IO.FileOutputStream mFileOutputStream = new Java.IO.FileOutputStream(file);
            try
            {
                mFileOutputStream.Write(System.Text.Encoding.UTF8.GetBytes(vcfstring));
                var uri = Android.Net.Uri.FromFile(file);
                contactsIntent.PutExtra(Intent.ExtraStream, uri);
                context.StartActivity(Intent.CreateChooser(contactsIntent, "Send email..."));
            }
            finally
            {
                // The stream is closed even if writing or starting the chooser throws; the
                // exception still reaches the caller.
                mFileOutputStream.Close();
            }
            return true;
        }

		/// <summary>
		/// Plays the short or long raw sound unless the own status is NotAvailable or the MSOUNDON
		/// setting is off.
		/// </summary>
		public static void playBeep(Context context,bool longsound = false)
        {
            try
            {
	            if (StatusDataHandler.myuserstatus != null)
		        {
	                // Available is compared to the constant's string form, so the check relies on
	                // that textual representation.
	                if (StatusDataHandler.myuserstatus.Available.Equals(CybebexStatus.NotAvailable.ToString()))
	                {
	                    return;
	                }
	            }
	            if (StringExtensions.GetConfBool("MSOUNDON"))
					{
	                string rid = "cybebexshort";
	                if (longsound)
	                {
	                    rid = "cybebexlong";
	                    }
						// MediaPlayer.Create returns null when it cannot prepare the resource; the
						// next line then throws, and the outer catch logs it.
						var player = MediaPlayer.Create(context, 
							CybebexRes.getResId(rid, context, CybebexRes.ResourceTypes.raw));
						// Each player stops and disposes itself after playback, so no reference is
						// kept here.
						player.Completion += (sender, e) => 
						{	
							try
							{
								if (player != null)
								{
									player.Stop();
									player.Dispose();
								}
							}
							catch (System.Exception)
							{
							}
										
						}; 
							player.Start();	
					}
			}
			catch (System.Exception ex)
			{
				Logging.WriteLogEntry(ex, "PlayBeep");
			}

		}
        /// <summary>
        /// Same playback and cleanup as playBeep, for any raw resource name, gated only by
        /// MSOUNDON.
        /// </summary>
        public static void playSound(Context context, string resid)
        {
            try
            {
                if (StringExtensions.GetConfBool("MSOUNDON"))
                {
                    var player = MediaPlayer.Create(context,
                        CybebexRes.getResId(resid, context, CybebexRes.ResourceTypes.raw));
                    player.Completion += (sender, e) =>
                    {
                        try
                        {
                            if (player != null)
                            {
                                player.Stop();
                                player.Dispose();
                            }
                        }
                        catch (System.Exception)
                        {
                        }

                    };
                    player.Start();
                }
            }
            catch (System.Exception ex)
            {
                Logging.WriteLogEntry(ex, "playSound");
            }

        }

        /// <summary>
        /// Shared orientation listener; the property reads and writes this field with no extra
        /// logic.
        /// </summary>
        public static OrientationListener _sensorreceiver = null;
		public static OrientationListener sensorreceiver
		{
			get { return _sensorreceiver; }
			set { _sensorreceiver = value; }
		}

		/// <summary>
		/// The result is Random.Next() from a new Random: a non-negative int below int.MaxValue.
		/// Nothing here checks it against earlier results.
		/// </summary>
		public static int UniqueIntId()
        {
            Guid gu = Guid.NewGuid();
            Random r = new Random();
            return r.Next();
		}

        /// <summary>
        /// Registered as a version callback in Init. bv1 and bv2 (version name and code) are filled
        /// only while mainactivity is set. The OS, manufacturer and model fields pass through
        /// IpEvvorio.URLEncode, and Name joins the encoded manufacturer and model with a space.
        /// </summary>
        public static MVersionInfo GetVersionInfo()
        {
            var version = new MVersionInfo();
            version.licenseversion = StringExtensions.GetConfString("LICENSEVERSION");
            if (mainactivity != null)
            {  
            version.bv1 = mainactivity.Application.PackageManager.GetPackageInfo(mainactivity.Application.PackageName, 0).VersionName;
            version.bv2 = mainactivity.Application.PackageManager.GetPackageInfo(mainactivity.Application.PackageName, 0).VersionCode.ToString();
            }
            version.sysversion = (IpEvvorio.URLEncode(Android.OS.Build.VERSION.SdkInt.ToString()));
            version.manufacturer = (IpEvvorio.URLEncode(Android.OS.Build.Manufacturer));
            version.phonemodel = (IpEvvorio.URLEncode(Android.OS.Build.Model));
            version.runtimeenv = ConfClass.runtimeenv.ToString();
            version.Name = version.manufacturer + " " + version.phonemodel;
            return version;
        }

        /// <summary>
        /// Registered in Init as the attachment callback. It mutates and returns the same message:
        /// localattachment holds the default picture's bytes for this attachment type and osid, or
        /// null when there is no default name or no mainactivity.
        /// </summary>
        public static MobComm.Message AddAttachmentCallBack(MobComm.Message mess)
        {
            var defaultresource = MobComm.GetAttachmentDefaultPic(mess.attachmenttype,ConfClass.osid);
            if (!string.IsNullOrWhiteSpace(defaultresource) && mainactivity != null)
            {
                mess.localattachment = BitmapHelpers.ToByteArray(CybebexRes.GetImageBitmap(defaultresource, mainactivity));
            }
            else
            {
                mess.localattachment = null;
            }
            return mess;
        }

		/// <summary>
		/// A missing LIGHTTHEME preference means a light theme; Init copies the config value into
		/// the preferences.
		/// </summary>
		public static bool GetLighTheme()
        {
            var val = Retrieveset("LIGHTTHEME");
            if (val == null)
            {
                return true;
            }
            return val.ToBool();
        }
		/// <summary>
		/// Writes one string into the private "nextG" preferences; Commit writes synchronously
		/// before the editor is disposed.
		/// </summary>
		public static void Saveset(string name, string value)
		{
			var SharedPreferencesEditor = Application.Context.GetSharedPreferences("nextG", 0).Edit();
			SharedPreferencesEditor.PutString(name, value);
			SharedPreferencesEditor.Commit();
            SharedPreferencesEditor.Dispose();
		}

		/// <summary>
		/// Returns null when the key is absent.
		/// </summary>
		public static string Retrieveset(string name)
		{
            var ISharedPreferences = Application.Context.GetSharedPreferences("nextG", 0);
			string interest = ISharedPreferences.GetString(name, null);
            ISharedPreferences.Dispose();
            return interest;
		}

        /// <summary>
        /// Returns PNG/JPEG-independent bytes via BitmapHelpers, or null when the contact has no
        /// thumbnail.
        /// </summary>
        public static byte[] GetXamarinContactThumbnail(Contact c)
        {
            var bitmap = c.GetThumbnail();
            if (bitmap != null)
            {
                return BitmapHelpers.ToByteArray(bitmap);
            }
            return null;
        }
        /// <summary>
        /// MEXDIALINGTYPE 0 selects a default: type 2 with osid 7 on BlackBerry, type 1 elsewhere;
        /// any non-zero setting is used as-is.
        /// </summary>
        public static void SetMexType()
        {
            if (ConfClass.isblackberry && StringExtensions.GetConfInt("MEXDIALINGTYPE") == 0)
            {
                ConfClass.MexType = 2;
                ConfClass.osid = 7;
            }
            else if (StringExtensions.GetConfInt("MEXDIALINGTYPE") == 0)
            {
                ConfClass.MexType = 1;
            }
            else
            {
                ConfClass.MexType = StringExtensions.GetConfInt("MEXDIALINGTYPE");
            }
        }
        /// <summary>
        /// Logging sink registered in Init: level 2 goes to Error, 3 to Warn, and every other level
        /// to Info, all under the "nextG" tag. Exceptions are swallowed so logging never breaks the
        /// caller.
        /// </summary>
        public static void WriteToAndroidLog(int level, string text)
        {
            try
            {
                switch (level)
                {
                    case 2:
                        global::Android.Util.Log.Error("nextG", text);
                        break;
                    case 3:
                        global::Android.Util.Log.Warn("nextG", text);
                        break;
                    default:
                        Android.Util.Log.Info("nextG", text);
                        break;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The on flag is not read; the MEX icon is refreshed from the current main activity.
        /// </summary>
        public static void HandleMexCallBack(bool on)
        {
            MainActivityHelper.SetMexIcon(mainactivity);
        }

        /// <summary>
        /// Inits the AndroidHelpers class
        /// </summary>
        public static void Init(Context context,int userresource,int pbximageresource)
        {
            // Removing first makes repeated Init calls safe: removing a handler that is not
            // subscribed does nothing, so at most one copy stays attached.
            Logging.LoggingCallback -= WriteToAndroidLog;
            Logging.LoggingCallback += WriteToAndroidLog;
		    LayoutHelper.GetDensity(context);
		    // Log files go to a "cybebex" folder under the public Downloads directory.
		    Logging.path = System.IO.Path.Combine(global::Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath, "cybebex");

		Logging.WriteLogEntry("AndroidHelpers Init", 0);
			
            AppSettings.Osversion = 5;
            // Connection code treats the absence of any network connection as airplane mode.
            SocketConnectionEngine.airplainmodeon += new SocketConnectionEngine.AirPlaneModeDelegate(()=>
            {
                return !DeviceData.HasNetWorkConnection();
            });

            AttachmentHelper.CreateDirectoryForPictures();
            // The SIM voicemail number is stored only when component 5 is installed, the SIM
            // returns a non-blank number and the config is blank or different. An empty SIM value
            // never overwrites the config.
            var vm = DeviceData.GetSimVoicemailNumber();
            var vmconf = StringExtensions.GetConfString("VM");
            if (ConfClass.IsInstalled(5))
            {
                if (!string.IsNullOrWhiteSpace(vm))
                {
                    if (string.IsNullOrWhiteSpace(vmconf) || (!vmconf.Equals(vm)))
                    {
                        ConfClass.SetConfvarGen("VM", vm);
                    }
                }
            }
            ConfClass.dialcallback -= Dtmf.doPhoneCall;
            ConfClass.dialcallback += Dtmf.doPhoneCall;
		SocketConnectionEngine.connectionVersionCallback -= GetVersionInfo;
            SocketConnectionEngine.connectionVersionCallback += GetVersionInfo;
            IpEvvorio.LoggingVersionCallback -= GetVersionInfo;
            IpEvvorio.LoggingVersionCallback += GetVersionInfo;
            ConfClass.addattachmentcallback -= AddAttachmentCallBack;
            ConfClass.addattachmentcallback += AddAttachmentCallBack;
            HandleRequest.HandleMexCallBack -= HandleMexCallBack;
            HandleRequest.HandleMexCallBack += HandleMexCallBack;
            ConfClass.debugmode = ConfClass.GetConfBool("DEBUG");
            // Copies the config value into preferences so GetLighTheme can read it without the
            // config.
            Saveset("LIGHTTHEME", StringExtensions.GetConfString("LIGHTTHEME"));
            // Row height is a tenth of the screen height, and thumbnails are twice that: a
            // 1920-pixel-high screen gives 192 and 384.
            LayoutHelper.rowheight = context.Resources.DisplayMetrics.HeightPixels / 10;
            ConfClass.THUMBSIZE = LayoutHelper.rowheight * 2;

            DirectorySearch.res_user = userresource;
            DirectorySearch.res_appicon = pbximageresource;
            // The phonebook is created only if none exists and only for AppId 0 or 1, on the UI
            // thread. CursorLoader is added only when Is4orAbove holds, and failures are logged.
            if (DirectorySearch.book == null)
            {
                if (CybebexAppInfo.AppId == 0 || CybebexAppInfo.AppId == 1)
                {
                    LayoutHelper.OnUiThread(() =>
                    {
                        try
                        {
                            Logging.WriteLogEntry("AndroidHelpers Init Create Phonebook interface", 0);
                            DirectorySearch.book = new MAddressBook();
                            ConfClass.SetPhoneBookPics(null);
                            if (DeviceData.Is4orAbove)
                            {
                                DirectorySearch.loader = new CursorLoader(context);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            Logging.WriteLogEntry("AndroidHelpers Init Create Phonebook interface Exception " + ex.Message, 0);
                        }
                    });
                }
            }
            if (StringExtensions.GetConfBool("PBXUSED"))
            {
                var pbx = DirectorySearch.phonebooklist;
            }
            IpEvvorio.reachabilitystatus -= CheckReachability;
            IpEvvorio.reachabilitystatus += CheckReachability;
        }
        /// <summary>
        /// Prefers the main activity as context and falls back to the application context; if both
        /// are null, ReachableStatus keeps its previous value.
        /// </summary>
        public static void CheckReachability()
        {
            if (mainactivity != null)
            {
                ConfClass.ReachableStatus = DeviceData.GetNetWorkStatus(mainactivity);
            }
            else
            {
                if (Application.Context != null)
                {
                    ConfClass.ReachableStatus = DeviceData.GetNetWorkStatus(Application.Context);
                }
            }
        }
        /// <summary>
        /// The context is not read; the mother status is handed as a string under
        /// "motherstatustostart" when switching to the referral tab.
        /// </summary>
        public static void StartCommandMenuFromMotherstat(Context context, int motherstatus)
        {
            MainActivityHelper.ChangeTab(ConfClass.mainfunctionid_hanvisning, "motherstatustostart", motherstatus.ToString());
        }
        /// <summary>
        /// Rebuilds devicelayout with one column per entry in ConfClass.devicebox.m: an icon button
        /// above a colored line. Returns false when no boxes exist even after building them, or
        /// when no entry produced an icon.
        /// </summary>
        public static bool SetStatusBar(Context context,UserStatus vstatus,LinearLayout devicelayout,EventHandler ShowInfoClick = null,int deviceboxlineheight = 10,CybebexDevice dev = null,int imagesize = 50)
        {
            // Boxes are built lazily from vstatus and checked again, since building may still
            // leave them empty.
            if (ConfClass.devicebox == null || ConfClass.devicebox.m == null)
            {
                ConfClass.SetStatusBoxes(vstatus);
		    }
		    if (ConfClass.devicebox == null || ConfClass.devicebox.m == null)
			{
				return false;
			}
			int i = 0;
            // Cleared up front, so a false result can leave the layout empty.
            devicelayout.RemoveAllViews();
			foreach (var mb in ConfClass.devicebox.m)
			{
				LinearLayout deviceinnerlinelayout = new LinearLayout(context);
				deviceinnerlinelayout.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent); ;
				deviceinnerlinelayout.Orientation = Orientation.Vertical;
				var imgbutton = new Button(context);
				var imgbuttpixels =  LayoutHelper.FromDp(context, imagesize);
				imgbutton.LayoutParameters = new LinearLayout.LayoutParams
     				(imgbuttpixels,imgbuttpixels);
				imgbutton.Background = null;
				imgbutton.Enabled = false;
				// The tag starts as the box key and is replaced by the info text when the button
				// becomes clickable.
				imgbutton.Tag = mb.Key;
				LinearLayout devicelinelayout = new LinearLayout(context);
                devicelinelayout.LayoutParameters = new LinearLayout.LayoutParams
                    (imgbuttpixels, deviceboxlineheight);
                // The line color depends on the box key together with the status's availability
                // and reason.
                devicelinelayout.SetBackgroundColor(LayoutHelper.AvailaBilityColorDeviceBox(mb.Key, vstatus.AvailableReason,vstatus.Available.ToInt()));
				devicelinelayout.Orientation = Orientation.Horizontal;
				var imgsource = "";
			    var text = "";
			    var infotext = ConfClass.DeviceStatusBox.Infotext(mb.Key, vstatus);

			    switch (mb.Key)
			    {
			        // SoundProfile, OnlineStatus, BatteryStatus and WifiStatus take their values
			        // from dev when it is given; the other keys set an image only when dev is
			        // null.
			        case TeltaLix.MobComm.CybebexStatus.SoundProfile:
			            var soundprofile = 0;
			            if (dev == null)
			            {
			                soundprofile = MConvert.ConvToInt(vstatus.PhoneSoundProfile);
			            }
			            else
			            {
			                soundprofile = dev.SoundProfile;
			            }
			            imgsource = MobComm.GetSoundProfileImage(soundprofile, 5);
			            if (!string.IsNullOrWhiteSpace(infotext))
			            {
			                imgbutton.Enabled = true;
			                imgbutton.Tag = infotext;
			                imgbutton.Click += ShowInfoClick;
			            }
			            break;
			        case CybebexStatus.OnlineStatus:
			            if (dev == null)
			            {
			                imgsource = TeltaLix.MobComm.GetOnlineOfflineMCBImage(MConvert.ConvToInt(vstatus.Online), 5);
			            }
			            else
			            {
			                imgsource = TeltaLix.MobComm.GetOnlineOfflineMCBImage(dev.Online, 5);
			            }
			            if (!string.IsNullOrWhiteSpace(infotext))
			            {
			                imgbutton.Enabled = true;
			                imgbutton.Tag = infotext;
			                imgbutton.Click += ShowInfoClick;
			            }
			            break;
			        // With a device given, this and the later dev-less keys leave imgsource empty,
			        // so their entries are skipped below.
			        case CybebexStatus.CallMode:
			            if (dev == null)
			            {
			                imgsource = TeltaLix.MobComm.GetOnHookOffHookImage(MConvert.ConvToInt(vstatus.dialing), 5);
			                if (!string.IsNullOrWhiteSpace(infotext))
			                {
			                    imgbutton.Enabled = true;
			                    imgbutton.Tag = infotext;
			                    imgbutton.Click += ShowInfoClick;
			                }
			            }
			            break;
			            case CybebexStatus.UserType:
			                if (dev == null)
			                {
			                    imgsource = TeltaLix.MobComm.GetDirectorySourceImage(MConvert.ConvToInt(vstatus.UserType), 5);
			                    if (!string.IsNullOrWhiteSpace(infotext))
			                    {
			                        imgbutton.Enabled = true;
			                        imgbutton.Tag = infotext;
			                        imgbutton.Click += ShowInfoClick;
			                    }
			                }
			                break;
			            case CybebexStatus.UserSource:
			                if (dev == null)
			                {
			                    imgsource = TeltaLix.MobComm.GetFavouriteSourceImage(vstatus.favourite, 5);
			                    if (!string.IsNullOrWhiteSpace(infotext))
			                    {
			                        imgbutton.Enabled = true;
			                        imgbutton.Tag = infotext;
			                        imgbutton.Click += ShowInfoClick;
			                    }
			                }
			                break;
			            case CybebexStatus.BatteryStatus:
			                var batterystatus = 0;
			                if (dev == null)
			                {
			                    batterystatus = MConvert.ConvToInt(vstatus.BatteryStatus);
			                }
			                else
			                {
			                    batterystatus = dev.BatteryStatus;
			                }
			                imgsource = TeltaLix.MobComm.GetBatteryStatusImage(batterystatus, 5);
			                if (!string.IsNullOrWhiteSpace(infotext))
			                {
			                    imgbutton.Enabled = true;
			                    imgbutton.Tag = infotext;
			                    if (ShowInfoClick != null)
			                    {
			                        imgbutton.Click += ShowInfoClick;
			                    }
			                }
			                break;
			            case CybebexStatus.HiddenNumber:
			                if (dev == null)
			                {
			                    imgsource = TeltaLix.MobComm.GetHiddenNumberImage(MConvert.ConvToInt(vstatus.hiddennumber), 5);
			                    if (!string.IsNullOrWhiteSpace(infotext))
			                    {
			                        imgbutton.Enabled = true;
			                        imgbutton.Tag = infotext;
			                        if (ShowInfoClick != null)
			                        {
			                            imgbutton.Click += ShowInfoClick;
			                        }
			                    }
			                }
			                break;
			            case CybebexStatus.WifiStatus:
			                var wifistatus = 0;
			                if (dev == null)
			                {
			                    wifistatus = MConvert.ConvToInt(vstatus.Wifi);
			                }
			                else
			                {
			                    wifistatus = dev.Wifi;
			                }
			                imgsource = TeltaLix.MobComm.GetWifiImage(wifistatus, vstatus, 5);
			                if (!string.IsNullOrWhiteSpace(infotext))
			                {
			                    imgbutton.Enabled = true;
			                    imgbutton.Tag = infotext;
			                    if (ShowInfoClick != null)
			                    {
			                        imgbutton.Click += ShowInfoClick;
			                    }
			                }
			                break;
			            case CybebexStatus.MobileTwinning:
			                if (dev == null)
			                {
			                    imgsource = TeltaLix.MobComm.GetMobileTwinningImage(MConvert.ConvToInt(vstatus.MobileTwinning), 5);
			                    if (!string.IsNullOrWhiteSpace(infotext))
			                    {
			                        imgbutton.Enabled = true;
			                        imgbutton.Tag = infotext;
			                        if (ShowInfoClick != null)
			                        {
			                            imgbutton.Click += ShowInfoClick;
			                        }
			                    }
			                }
			                break;
			            case CybebexStatus.DeviceInService:
			                if (dev == null)
			                {
			                    imgsource = TeltaLix.MobComm.GetDeskPhoneInServiceImage(vstatus.DeviceInService, 5);
			                    if (!string.IsNullOrWhiteSpace(infotext))
			                    {
			                        imgbutton.Enabled = true;
			                        imgbutton.Tag = infotext;
			                        if (ShowInfoClick != null)
			                        {
			                            imgbutton.Click += ShowInfoClick;
			                        }
			                    }
			                }
			                break;
			            // The connector icon reflects the PBXCONNECTORENABLED setting rather than
			            // any field of vstatus.
			            case CybebexStatus.PbxConnector:
			                if (dev == null)
			                {
			                    imgsource = TeltaLix.MobComm.GetPbxConnectorStatusImage(StringExtensions.GetConfInt("PBXCONNECTORENABLED"), 5);
			                    if (!string.IsNullOrWhiteSpace(infotext))
			                    {
			                        imgbutton.Enabled = true;
			                        imgbutton.Tag = infotext;
			                        if (ShowInfoClick != null)
			                        {
			                            imgbutton.Click += ShowInfoClick;
			                        }
			                    }
			                }
			                break;
			    }
                // Entries without an image name, such as unknown keys or keys skipped because dev
                // is set, add nothing and do not count toward i.
                if (!imgsource.Trim().Equals(""))
                {
                    imgbutton.SetBackgroundResource(CybebexRes.getResId(imgsource,context, CybebexRes.ResourceTypes.drawable));
                    imgbutton.SetPadding(3, 1, 3, 1);
                    LayoutHelper.setMargins(imgbutton, 1, 2, 10, 1);
                    // text is never assigned after its empty initializer, so the button shows no
                    // label.
                    imgbutton.Text = text;
                    imgbutton.Visibility = ViewStates.Visible;

                    deviceinnerlinelayout.AddView(imgbutton);
                    deviceinnerlinelayout.AddView(devicelinelayout);
                    devicelayout.AddView(deviceinnerlinelayout);
                    i++;
                }
            }
            // False when no entry produced an icon, although the layout was still cleared.
            if (i < 1)
            {
                return false;
            }
            return true;
        }
	}
}
