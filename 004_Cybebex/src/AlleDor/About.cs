/*
 * An activity that shows the app's configuration, license, version and device details, and offers
 * actions to open the reseller page, submit the device and license details to a web page, copy a
 * text summary to the clipboard, or open the debug screens. OnCreate fills every label and
 * captures device values into fields, which SendInfoTapped and CopyInfoTapped later read, so those
 * handlers rely on OnCreate having run. The optional reseller picture comes from
 * AppSettings.GetResellerPicConfig; OnCreate shows it, and both web page handlers pass its bytes
 * to LayoutHelper.ShowWebPage.
 */
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.App;
using Android.Net;
using Android.Content;
using System;
using Cybebex;
using Android.Webkit;
using Android.Content.PM;
using Android.Support.V4.View;
using Android.Graphics;







namespace AlleDor
{
	[Activity(Label = "About")]			
	public class About : Activity
	{



		private TextView clientLabel;
		private TextView versionLabel;
		private TextView buildLabel;
		private TextView nameLabel;
		private TextView companyLabel;
		private TextView configurationLabel;
		private TextView installationLabel;
		private TextView supportLabel;
		private TextView licenseLabel;
		private TextView urlLabel;
		private ImageView resellerpic;

		private EditText uniqueIdLabel;
		private Button ResellerInfoButton;
		private Button sendinfoButton;
		private Button StartDebugButton;
		private Button CopyLicenseButton;



		/// <summary>
		/// These fields are set once in OnCreate and reused by the send and copy handlers.
		/// </summary>
		string mylicenseid;

		string imei;
		string dmodel;
		string dmanufacturer;
		string sysversion;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			// Runs before the layout is inflated on the next line.
			LayoutHelper.SetContextTheme (this, "AppThemeDay", "AppThemeNight");
			// Resource ids are resolved by name at runtime through CybebexRes.getResId for the
			// layout, the views and the drawables.
			SetContentView (CybebexRes.getResId("About", BaseContext, CybebexRes.ResourceTypes.layout));


	

			clientLabel = FindViewById<TextView>(CybebexRes.getResId("clientLabel", this, CybebexRes.ResourceTypes.id));
	

			clientLabel.Text = ConfClass.GetConfString ("CLIENT");

			// Beta takes precedence: if BETAMODE and isFieldTrial are both true, only " (Beta)" is
			// appended, and either case turns the text red.
			if (ConfClass.BETAMODE) {
				clientLabel.Text += " (Beta)";
				clientLabel.SetTextColor (Android.Graphics.Color.Red);
			} else if (ConfClass.isFieldTrial) {
				clientLabel.Text += " (Field trial)";
				clientLabel.SetTextColor (Android.Graphics.Color.Red);
			}



			this.Title = "gensupport".translate ();


			versionLabel = FindViewById<TextView>(CybebexRes.getResId("versionLabel", this, CybebexRes.ResourceTypes.id));
	

			versionLabel.Text = "Version: " + ConfClass.GetConfString ("LICENSEVERSION");
			// runtimeenv 1 gives ADHOC, 2 RELEASE and 3 DEBUG; any other value leaves the version
			// text unchanged.
			switch (ConfClass.runtimeenv) {



			case 1:
				versionLabel.Text +=" (ADHOC)";
				break;
			case 3:
				versionLabel.Text +=" (DEBUG)";
				break;
			case 2:
				versionLabel.Text +=" (RELEASE)";
				break;
			default:
				break;
			}

			mylicenseid = ConfClass.GetConfString ("MYLICID");


			// Model, manufacturer and SDK level are URL-encoded because SendInfoTapped puts them
			// into query parameters; CopyInfoTapped shows the same encoded forms.
			imei = DeviceData.IMEI (this);
			dmodel = IpEvvorio.URLEncode (Build.Model);
			dmanufacturer = IpEvvorio.URLEncode (Build.Manufacturer);
			sysversion=IpEvvorio.URLEncode(Build.VERSION.SdkInt.ToString());


			buildLabel = FindViewById<TextView>(CybebexRes.getResId("buildLabel", this, CybebexRes.ResourceTypes.id));
			// The package info is read twice with flags 0, once for the numeric code and once for
			// the name; for example, code 42 and name "1.2" give "42 (1.2)".
			int verCode = this.ApplicationContext.PackageManager.GetPackageInfo(this.ApplicationContext.PackageName, 0).VersionCode;
			string verName = this.ApplicationContext.PackageManager.GetPackageInfo (this.ApplicationContext.PackageName, 0).VersionName;
			buildLabel.Text ="Build version: " + verCode+ " (" + verName + ")";

			// Stored in ConfClass so SendInfoTapped and CopyInfoTapped can include the same build
			// string.
			ConfClass.BUILDVERSION = verCode + " (" + verName + ")";

				dmodel = IpEvvorio.URLEncode(Android.OS.Build.Model);
				dmanufacturer = IpEvvorio.URLEncode(Android.OS.Build.Manufacturer);




			nameLabel = FindViewById<TextView>(CybebexRes.getResId("nameLabel", this, CybebexRes.ResourceTypes.id));
	

			nameLabel.Text = ConfClass.GetConfString ("NAME");




			companyLabel = FindViewById<TextView>(CybebexRes.getResId("companyLabel", this, CybebexRes.ResourceTypes.id));
	
			companyLabel.Text = ConfClass.GetConfString ("COMPANYNAME"); 

			resellerpic = FindViewById<ImageView>(CybebexRes.getResId("resellerpic", this, CybebexRes.ResourceTypes.id));



	


			string configurationString = "Configuration: " + ConfClass.GetConfString ("PBXNAME");
			string sysfilename = ConfClass.GetConfString ("CTSYSFNAME");
			// The file name goes on its own line in parentheses only when the setting is
			// non-empty.
			if (sysfilename.Length > 0) {
				configurationString += "\n(" + sysfilename + ")";
			}


			configurationLabel = FindViewById<TextView>(CybebexRes.getResId("configurationLabel", this, CybebexRes.ResourceTypes.id));
	

			configurationLabel.Text = configurationString;


			installationLabel = FindViewById<TextView>(CybebexRes.getResId("installationLabel", this, CybebexRes.ResourceTypes.id));
	

			installationLabel.Text = "Installation Name: " + ConfClass.GetConfString ("INSTALLNAME");



			supportLabel = FindViewById<TextView>(CybebexRes.getResId("supportLabel", this, CybebexRes.ResourceTypes.id));
	
			supportLabel.Text = ConfClass.GetConfString ("PMODEL");

	



			licenseLabel = FindViewById<TextView>(CybebexRes.getResId("licenseLabel", this, CybebexRes.ResourceTypes.id));
	

			licenseLabel.Text = "License id: " + ConfClass.GetConfString ("MYLICID");

			licenseLabel = FindViewById<TextView>(CybebexRes.getResId("licensetypeLabel", this, CybebexRes.ResourceTypes.id));
	
			licenseLabel.Text = "genlicensetype".translate () + ": " + ConfClass.GetConfString ("LICENSETYPEDESC");

			urlLabel = FindViewById<TextView>(CybebexRes.getResId("urlLabel", this, CybebexRes.ResourceTypes.id));


			// Tapping the URL label opens a fixed page in the in-app web viewer.
			urlLabel.Click += (sender, e) => {

				LayoutHelper.ShowWebPage("http://www.cybebex.com", "Cybebex", "mlogo",null,0);
			};


			uniqueIdLabel = FindViewById<EditText>(CybebexRes.getResId("uniqueIdLabel", this, CybebexRes.ResourceTypes.id));
		
			// The same device value is sent as imei and copied as the GUID line.
			uniqueIdLabel.Text = DeviceData.IMEI (this);


			sendinfoButton =FindViewById<Button> (CybebexRes.getResId ("sendinfoButton",  this, CybebexRes.ResourceTypes.id));

			StartDebugButton =FindViewById<Button> (CybebexRes.getResId ("StartDebug",  this, CybebexRes.ResourceTypes.id));

			sendinfoButton.Click += SendInfoTapped;
			CopyLicenseButton =FindViewById<Button> (CybebexRes.getResId ("CopyLicenseButton",  this, CybebexRes.ResourceTypes.id));
			CopyLicenseButton.Click += CopyInfoTapped;

			ResellerInfoButton= FindViewById<Button> (CybebexRes.getResId ("ResellerInfoButton", this, CybebexRes.ResourceTypes.id));
			ResellerInfoButton.Click += ResellerInfoTapped;

			StartDebugButton.Click += StartDebug;

			ResellerInfoButton.Text="resellerinfo".translate();
			sendinfoButton.Text="sendlicenseinfo".translate();;
			CopyLicenseButton.Text="copylicenseinfo".translate();


			// tmpbyte stays null unless RESELLERPIC is set and GetResellerPicConfig fills it.
			byte[] tmpbyte = null;
			string picname = string.Empty;


			string logonpic = StringExtensions.GetConfString ("RESELLERPIC");

			if (!string.IsNullOrWhiteSpace (logonpic)) {

				if (AppSettings.GetResellerPicConfig (ref tmpbyte, logonpic, ref picname)) {
						
					resellerpic.SetImageBitmap (BitmapHelpers.FromByteArray (tmpbyte));

				} 
			}
		

			// The fallback icon depends on tmpbyte being null, not on the return value of
			// GetResellerPicConfig.
			if (tmpbyte == null) {
				resellerpic.SetImageResource (CybebexRes.getResId ("appicon",  this, CybebexRes.ResourceTypes.drawable));
			}

			// Tapping the picture does the same as the reseller button.
			resellerpic.Click += ResellerInfoTapped;




		}

		private void StartDebug(object sender, EventArgs e)
		{
			// If the stored debug password already matches DEBUGPW, DebugMenu opens directly;
			// otherwise DebugLogin is shown first. Both are started from
			// AndroidHelpers.mainactivity, not from this activity.
			if (ConfClass.currentpwdebug.Equals (ConfClass.DEBUGPW)) {
				Intent i = new Intent (AndroidHelpers.mainactivity, typeof(DebugMenu));
				AndroidHelpers.mainactivity.StartActivity (i);
			} else {

				Intent i = new Intent (AndroidHelpers.mainactivity, typeof(DebugLogin));
				AndroidHelpers.mainactivity.StartActivity (i);

			}



		}


		private void ResellerInfoTapped(object sender, EventArgs e)
		{

			string resellerURL = ConfClass.GetConfString ("SHOWRESELLERURL");


			string lic = ConfClass.GetConfString ("MYLICID");

			// The query is appended with "?", so SHOWRESELLERURL is used as a base without its own
			// query string; the theme value comes from ConfClass.LightThemeForWeb.
			resellerURL = resellerURL + "?" + "licid=" + lic+"&theme="  + ConfClass.LightThemeForWeb();




			byte[] tmpbyte = null;
			string picname = string.Empty;


			string logonpic = StringExtensions.GetConfString ("RESELLERPIC");

			if (!string.IsNullOrWhiteSpace (logonpic)) {

				// The return value is ignored here; tmpbyte is passed to ShowWebPage whether or
				// not it was filled, alongside the "appicon" name.
				AppSettings.GetResellerPicConfig (ref tmpbyte, logonpic, ref picname);
			}




				LayoutHelper.ShowWebPage(resellerURL, StringExtensions.GetConfString ("RESELLERCOMPANY"), "appicon", tmpbyte,0);

			tmpbyte = null;

		}



		private void SendInfoTapped(object sender, EventArgs e)
		{

				string licenseURL = ConfClass.GetConfString ("SENDCLIENTINFO");


			// The result has the shape
			// base?imei=…&osversion=…&licid=…&dmanufacturer=…&dmodel=…&progversion=…&systemversion=…&buildversion=….
			// Only the device fields captured in OnCreate were URL-encoded.
			licenseURL = licenseURL + "?" + "imei=" + imei +
					"&osversion=" + ConfClass.osid +
					"&licid=" + mylicenseid +"&dmanufacturer=" +dmanufacturer + "&dmodel=" + dmodel + "&progversion=" +
				ConfClass.CLIENTPROGVERSION+ "&systemversion="+sysversion+ "&buildversion=" + ConfClass.BUILDVERSION;


			byte[] tmpbyte = null;
			string picname = string.Empty;


			string logonpic = StringExtensions.GetConfString ("RESELLERPIC");

			if (!string.IsNullOrWhiteSpace (logonpic)) {

				AppSettings.GetResellerPicConfig (ref tmpbyte, logonpic, ref picname);
			}







			// The viewer title is the translated text of the send button.
			LayoutHelper.ShowWebPage(licenseURL, sendinfoButton.Text, "appicon", tmpbyte,0);

			tmpbyte = null;


		}



		private void CopyInfoTapped(object sender, EventArgs e)
		{

			// The entries are separated by blank lines. configurationLabel.Text already starts
			// with "Configuration: " and may hold a second line with the file name.
			string prefix = "GUID: " + uniqueIdLabel.Text +
				"\n\nDevice: " +
				dmanufacturer + " " +
				dmodel + "\n\nLicense id: " + ConfClass.GetConfString ("MYLICID")
				+ "\n\nName: " + ConfClass.GetConfString ("NAME")
				+ "\n\nVersion: " + ConfClass.GetConfString ("LICENSEVERSION")
				+ "\n\nBuild version: " + ConfClass.BUILDVERSION
				+ "\n\nCompany: " + ConfClass.GetConfString ("COMPANYNAME")
				+ "\n\n" + configurationLabel.Text + "\n\nSystem version: " +
				sysversion+ "\n\n" ;




			// The clipboard is taken from the activity's system services.
			ClipboardManager clipboard = (ClipboardManager)GetSystemService(Activity.ClipboardService);

			// The plain-text clip replaces whatever was on the primary clipboard when it is
			// assigned below.
			ClipData clip = ClipData.NewPlainText("label",prefix);

			clipboard.PrimaryClip = clip;



		}

	}
}
