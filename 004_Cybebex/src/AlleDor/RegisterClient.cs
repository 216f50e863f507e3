/*
 * Runs device registration as a two-step form driven by reginfo.RegWay. While RegWay is None, the
 * button checks the entered code: GetRegistrationType returns a new RegistrationInfo, and
 * SetupScreen runs again to show the fields for that way. Once a way is known, the same button
 * sends code, password, IMEI, an OS type and the personal fields through ConfClass.RegisterClient,
 * and a callback reads the asynchronous reply. A reply starting with OK resets install state and
 * restarts at the splash activity; any other reply is shown as an error.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Cybebex;
using Android.Widget;
using TeltaLix;
using System.IO;
using static TeltaLix.MobComm;
using Android.Content.PM;
using System.Net;
using Android.Content;

namespace AlleDor
{
    [Activity(Label = "RegisterClient")]
    public class RegisterClient : Activity
    {
        private int newreg = 0; // to be filled by Intent given by Activity that starts RegisterClient.. for later purpose

        // helpers
        public TeltaLix.MobComm.RegistrationInfo reginfo = new TeltaLix.MobComm.RegistrationInfo();

        // controls
        //
        private Android.Widget.EditText code;
        private Android.Widget.EditText ppassword;
        //
        private TextView regtext;
        private TextView codetext;
        private TextView passwordtext;
        private TextView labelOperatorVoicemail;
        private EditText inputOperatorVoicemail;
        private TextView labelEmail;
        private EditText inputEmail;
        private TextView labelMobilePhone;
        private EditText inputMobilePhone;
        private TextView labelRegName;
        private EditText inputRegName;

        // header
        private TextView labelRegTitle;
        private EditText inputRegTitle;

        private Button registerbutton;
        //


        private void SetupScreen()
        {
            // Runs once from OnCreate and again after each code check. Each of the three branches
            // sets the visibility of all twelve optional labels and inputs, so the result never
            // depends on the previous state.
            if (reginfo.RegWay == RegWays.None) // no registration
            {
                passwordtext.Visibility = ViewStates.Gone;
                ppassword.Visibility = ViewStates.Gone;
                labelOperatorVoicemail.Visibility = ViewStates.Gone;
                inputOperatorVoicemail.Visibility = ViewStates.Gone;
                labelEmail.Visibility = ViewStates.Gone;
                inputEmail.Visibility = ViewStates.Gone;
                labelMobilePhone.Visibility = ViewStates.Gone;
                inputMobilePhone.Visibility = ViewStates.Gone;
                labelRegName.Visibility = ViewStates.Gone;
                inputRegName.Visibility = ViewStates.Gone;
                labelRegTitle.Visibility = ViewStates.Gone;
                inputRegTitle.Visibility = ViewStates.Gone;

                // copy header
                labelRegTitle.Text = "registertitle".translate();

                // Fills the code field with a translated placeholder, and the button reads verify
                // plus that text. OnCreate clears the field after SetupScreen returns, so the
                // button keeps the placeholder wording. A rerun after a rejected code puts the
                // placeholder back into the field.
                code.Text = "gencode".translate();
                registerbutton.Text = "genverify".translate() + " " + code.Text; // verify code
                regtext.Text = "verifycodedesc".translate();
            }
            else if (reginfo.RegWay == RegWays.Username) // username / password
            {
                // Username way: adds only the password below the code and moves focus to it.
                passwordtext.Visibility = ViewStates.Visible;
                ppassword.Visibility = ViewStates.Visible;
                ppassword.RequestFocus();
                labelOperatorVoicemail.Visibility = ViewStates.Gone;
                inputOperatorVoicemail.Visibility = ViewStates.Gone;
                labelEmail.Visibility = ViewStates.Gone;
                inputEmail.Visibility = ViewStates.Gone;
                labelMobilePhone.Visibility = ViewStates.Gone;
                inputMobilePhone.Visibility = ViewStates.Gone;
                labelRegName.Visibility = ViewStates.Gone;
                inputRegName.Visibility = ViewStates.Gone;
                labelRegTitle.Visibility = ViewStates.Gone;
                inputRegTitle.Visibility = ViewStates.Gone;

                registerbutton.Text = "genregister".translate();

                regtext.Text = "registerinfo".translate();
            }
            else
            {
                // Any other RegWay, including Code, shows the personal-details fields and prefills
                // them from the device. The SIM number is normalised by FixMobileNumber using the
                // country code and area-code setting from reginfo.
                regtext.Text = "registerinfo2".translate();

                ppassword.Visibility = ViewStates.Gone;
                passwordtext.Visibility = ViewStates.Gone;
                labelRegName.Visibility = ViewStates.Visible;
                inputRegName.Visibility = ViewStates.Visible;
                inputRegName.RequestFocus();
                labelMobilePhone.Visibility = ViewStates.Visible;
                inputMobilePhone.Visibility = ViewStates.Visible;
                labelEmail.Visibility = ViewStates.Visible;
                inputEmail.Visibility = ViewStates.Visible;
                labelRegTitle.Visibility = ViewStates.Visible;
                inputRegTitle.Visibility = ViewStates.Visible;
                labelOperatorVoicemail.Visibility = ViewStates.Visible;
                inputOperatorVoicemail.Visibility = ViewStates.Visible;

                inputMobilePhone.Text = TeltaLix.MobComm.FixMobileNumber(DeviceData.GetSimMobileNumber(), reginfo.CCode, reginfo.AreaCodeRemove);
                inputOperatorVoicemail.Text = DeviceData.GetSimVoicemailNumber();
                inputEmail.Text = DeviceData.GetEmail();

                labelRegName.Text = "registername".translate();
                labelMobilePhone.Text = "registermobilenumber".translate();
                labelEmail.Text = "registeremail".translate();
                labelOperatorVoicemail.Text = "registeropvm".translate();
                registerbutton.Text = "genregister".translate();
            }
        }

        /// <summary>
        /// Every control must be found before SetupScreen, which writes to all of them. The intent
        /// extras are applied after it so that a passed code or password is not replaced by the
        /// placeholder.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Reads newreg as a string extra and converts it with ToInt only when it is not blank.
            // Otherwise it stays 0.
            string newregstr = Intent.GetStringExtra("newreg"); // get newreg
            if (!string.IsNullOrWhiteSpace(newregstr))
                this.newreg = newregstr.ToInt();

            string theme1 = string.Empty;
            string theme2 = string.Empty;
            theme1 = "Theme.SplashLightNoLogo";
            theme2 = "Theme.SplashNoLogo";

            LayoutHelper.SetSplashContextTheme(this, theme1, theme2); 
            
            SetContentView(CybebexRes.getResId("RegisterClient", this, CybebexRes.ResourceTypes.layout));
            this.Title = "genregister".translate();
            
            // Locks the screen to portrait, allowing either portrait direction as the sensor
            // reports.
            this.RequestedOrientation = ScreenOrientation.SensorPortrait;

            code = this.FindViewById<Android.Widget.EditText>(CybebexRes.getResId("code", this, CybebexRes.ResourceTypes.id));
            code.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));

            ppassword = this.FindViewById<Android.Widget.EditText>(CybebexRes.getResId("password", this, CybebexRes.ResourceTypes.id));
            ppassword.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));

            regtext = this.FindViewById<Android.Widget.TextView>(CybebexRes.getResId("regtext", this, CybebexRes.ResourceTypes.id));
            regtext.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
            codetext = this.FindViewById<Android.Widget.TextView>(CybebexRes.getResId("codetext", this, CybebexRes.ResourceTypes.id));
            codetext.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
            this.passwordtext = this.FindViewById<Android.Widget.TextView>(CybebexRes.getResId("passwordtext", this, CybebexRes.ResourceTypes.id));
            passwordtext.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));

           
            this.labelOperatorVoicemail = this.FindViewById<Android.Widget.TextView>(CybebexRes.getResId("labelOperatorVoicemail", this, CybebexRes.ResourceTypes.id));
            labelOperatorVoicemail.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
            this.inputOperatorVoicemail = this.FindViewById<Android.Widget.EditText>(CybebexRes.getResId("inputOperatorVoicemail", this, CybebexRes.ResourceTypes.id));
            inputOperatorVoicemail.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
            this.labelEmail = this.FindViewById<Android.Widget.TextView>(CybebexRes.getResId("labelEmail", this, CybebexRes.ResourceTypes.id));
            labelEmail.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
            this.inputEmail = this.FindViewById<Android.Widget.EditText>(CybebexRes.getResId("inputEmail", this, CybebexRes.ResourceTypes.id));
            inputEmail.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
            this.labelMobilePhone = this.FindViewById<Android.Widget.TextView>(CybebexRes.getResId("labelMobilePhone", this, CybebexRes.ResourceTypes.id));
            labelMobilePhone.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
            this.inputMobilePhone = this.FindViewById<Android.Widget.EditText>(CybebexRes.getResId("inputMobilePhone", this, CybebexRes.ResourceTypes.id));
            inputMobilePhone.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
            this.labelRegName = this.FindViewById<Android.Widget.TextView>(CybebexRes.getResId("labelRegName", this, CybebexRes.ResourceTypes.id));
            labelRegName.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
            this.inputRegName = this.FindViewById<Android.Widget.EditText>(CybebexRes.getResId("inputRegName", this, CybebexRes.ResourceTypes.id));
            inputRegName.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
            this.labelRegTitle = this.FindViewById<Android.Widget.TextView>(CybebexRes.getResId("labelRegTitle", this, CybebexRes.ResourceTypes.id));
            labelRegTitle.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
            this.inputRegTitle = this.FindViewById<Android.Widget.EditText>(CybebexRes.getResId("inputRegTitle", this, CybebexRes.ResourceTypes.id)); ;
            inputRegTitle.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));

            registerbutton = this.FindViewById<Android.Widget.Button>(CybebexRes.getResId("buttonreg", this, CybebexRes.ResourceTypes.id));
            registerbutton.SetTextColor(LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));

            SetupScreen();

            code.Text = string.Empty;
            String strcode = Intent.GetStringExtra("regcode");
            if (!string.IsNullOrWhiteSpace(strcode))
            {
                code.Text = strcode;
            }

            String strpw = Intent.GetStringExtra("regpw");
            if (!string.IsNullOrWhiteSpace(strpw))
            {
                ppassword.Text = strpw;
            }

            // Awaits only in the code check. The registration branch returns once the request is
            // started, and the outcome arrives in callback.
            registerbutton.Click += async (sender, e) =>
            {
                // validate reginfo
                //
                if (reginfo.RegWay == RegWays.None)
                {
                    // Replaces reginfo with the server's answer. If RegWay is still None, the code
                    // was rejected and the form stays in its first state.
                    reginfo = await ConfClass.GetRegistrationType(this.code.Text);

                    if (reginfo.RegWay == RegWays.None)
                        MessageBox.Show(this, "invalidcodereg".translate());

                    SetupScreen();
                }
                else
                {
                    string errstr = "";
                    // OS type code sent with the request: 5 by default, 7 when DeviceData reports
                    // a Blackberry device.
                    int ostype = 5;
                    if (DeviceData.IsBlackberry) ostype = 7;

                    // Handles the response stream once the request completes. Reading e2.Result
                    // throws when the request failed, and that message is shown to the user. A
                    // null result ends silently.
                    OpenReadCompletedEventHandler callback = delegate(object sender2, OpenReadCompletedEventArgs e2)
                    {
                        StreamReader sr;

                        try
                        {
                            if (e2.Result == null)
                                return;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(this, ex.Message, "registrationerror".translate());
                            return;
                        }

                        sr = new StreamReader(e2.Result);

                        // Read the response
                        string Response = sr.ReadToEnd();

                        // Close the stream reader
                        sr.Close();
                        sr = null;

                        // Process the response
                        if ((Response != null))
                        {
                            Response = Response.Trim();

                            // Compares the trimmed body on the UI thread because both branches
                            // either start activities or show dialogs.
                            this.RunOnUiThread(() =>
                            {
                                // Treats any reply that begins with OK as success, whatever
                                // follows it. The comparison uses the current culture.
                                if (Response.StartsWith("OK", StringComparison.CurrentCulture))
                                {
                                    // Resets install state and mainfunctions before the splash
                                    // activity starts and this screen finishes. A failure to start
                                    // that activity is caught and ignored.
                                    ConfClass.SetInstalled(false, TenantTypeCodesClient.E_cybebex);
                                    ConfClass.mainfunctions = null;

                                    try
                                    {
                                        var activitytorun = new Intent(this, SplashActivityHelper.splashactivityType);
                                        StartActivity(activitytorun);
                                        Finish();
                                    }
                                    catch (Exception exeek)
                                    {}
                                }
                                else
                                {
                                    MessageBox.Show(this, Response, "registrationerror".translate());
                                    return;
                                }
                            });
                        }
                    };

                    // Mode flag for the request: 1 for RegWays.Code, 0 for any other way,
                    // including Username.
                    int regway = 0; // code/password.. by flag in RegisterClient - boolean isCodeValidation
                    if (reginfo.RegWay == RegWays.Code)
                        regway = 1;

                    // A false return is shown with whatever text the call left in errstr appended
                    // below the translated heading.
                    bool def = ConfClass.RegisterClient(regway, this.code.Text, ppassword.Text, DeviceData.IMEI(this), ostype, callback, ref errstr, inputRegName.Text, inputMobilePhone.Text, inputEmail.Text, inputRegTitle.Text, inputOperatorVoicemail.Text);
                    if (!def)
                    {
                        MessageBox.Show(this, "registrationerror".translate() + "\n" + errstr);
                    }
                }
            };
        }
    }
}
