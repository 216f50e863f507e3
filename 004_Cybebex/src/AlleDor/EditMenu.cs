/*
 * Shows an editing screen built from a static list of client menus, one group of form items per
 * menu, and writes changed, valid values back into configuration when Save is pressed. Callers
 * fill editmenus, title, subtitle and iconresource before starting the activity, because OnCreate
 * reads them to build the action bar and the form. Save walks the generated views, checks each
 * value with LoadMenu.VerifyField, and stores changed values through ConfClass and
 * ActionWhenSaved. The activity closes only when every field passes. For the activity's lifetime
 * it also listens to configuration and request callbacks, which report through message boxes or
 * end status response handling.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using System;
using Cybebex;
using TeltaLix;
using static TeltaLix.MobComm;
using FormItems = Cybebex.FormItems;
using GartaTec;
using System.Collections.ObjectModel;
using Android.Graphics;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Database;
using Android.Webkit;

namespace AlleDor
{
    [Activity(Label = "EditMenu", Theme = "@style/AppThemeDay")]
    public class EditMenu : Activity
    {
        public enum Menu { updateconfigfinish = 1020 }
        /// <summary>
        /// Set by the caller before the activity starts. When it is null no form items are built
        /// and EditMenuAltered is left unchanged.
        /// </summary>
        public static ObservableCollection<GartaTec.ClientMenu.menu> editmenus = null;
        public static int menulevel = 0;
        public static int menuindex = 0;
        /// <summary>
        /// Context, Instance and the static view fields are overwritten by each OnCreate, so they
        /// point at the most recently created EditMenu.
        /// </summary>
        public static Context context;
        public static EditMenu Instance=null;
        /// <summary>
        /// Gets focus with InputType set to Null on resume and before Save reads the values, which
        /// moves focus off the visible form fields.
        /// </summary>
        EditText editInvisibleFocusHolder;
        public static ScrollView editscrollview;
        public static LinearLayout edititemslayout;
        public Button btnsave, btncancel;
        /// <summary>
        /// Read only in OnCreate for the action bar, so they must be set before StartActivity.
        /// </summary>
        public static string title, subtitle;
        public static int iconresource;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
            RequestedOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait;
            // These handlers are added on every create and removed again in OnDestroy.
            ConfClass.onLocationConfigCallBack += LocationConfigCallBack;
            ConfClass.onServerRefreshCallBack += ServerRefreshCallBack;
            HandleRequest.HandleReqCallBack += HandleReqCallBack;
            HandleRequest.HandleWebViewCallBack += HandleWebViewCallBack;
            base.OnCreate(savedInstanceState);

            LayoutHelper.SetContextTheme(this,"AppThemeDay","AppThemeNight");

            SetContentView(CybebexRes.getResId("EditMenu", this, CybebexRes.ResourceTypes.layout));

            Instance = this;

            context = this;

            if (ActionBar != null)
            {
                ActionBar.SetLogo(iconresource);
                ActionBar.Title = title;
                ActionBar.Subtitle = subtitle;
            }
            
            editscrollview = FindViewById<ScrollView>(CybebexRes.getResId("editscrollview", this, CybebexRes.ResourceTypes.id));
            editInvisibleFocusHolder = FindViewById<EditText>(CybebexRes.getResId("editInvisibleFocusHolder", this, CybebexRes.ResourceTypes.id));
            edititemslayout = FindViewById<LinearLayout>(CybebexRes.getResId("edititemslayout", this, CybebexRes.ResourceTypes.id));


            if (editmenus != null)
            { 
            foreach (GartaTec.ClientMenu.menu m in editmenus)
                {
                    Logging.WriteLogEntry("Adding editmenu: " + m.name, Logging.LogLevels.logINFORMATIONAL, true);
                    // Each menu appends its items to edititemslayout, which is passed by ref so
                    // the callee works on the same field.
                    FormItems.AddEditFormItems(context, ref edititemslayout, m, true);
                }

                // Raised whenever editmenus is non-null, including when the list is empty.
                ConfClass.EditMenuAltered = true;
            }
            btncancel = FindViewById<Button>(CybebexRes.getResId("fbuttoncancel", this, CybebexRes.ResourceTypes.id));
            btncancel.Click += delegate
            {
                Finish();
            };

            btnsave = FindViewById<Button>(CybebexRes.getResId("fbuttonsave", this, CybebexRes.ResourceTypes.id));
            btnsave.Click += delegate
            {
                // Focus moves to the holder before any tag is read, so no form field still has
                // focus while its value is collected.
                editInvisibleFocusHolder.InputType = Android.Text.InputTypes.Null;
                editInvisibleFocusHolder.RequestFocus();
                bool saveok = true;
                ConfClass.ClearFormItemInputs();

                // Both loops start at index 1, so the first child of the items layout and the
                // first child of each row are never checked. A child is only entered when its
                // runtime type is exactly LinearLayout, so a subclass of LinearLayout is skipped.
                for (int ch_nr = 1; ch_nr < edititemslayout.ChildCount; ch_nr++)
                {
                    View ch_view0 = edititemslayout.GetChildAt(ch_nr);
                    if (ch_view0.GetType() == typeof(LinearLayout))
                    {
                        LinearLayout ch_view = (LinearLayout)ch_view0;

                        for (int ch_nr2 = 1; ch_nr2 < ch_view.ChildCount; ch_nr2++)
                        {
                            View ch_view2 = ch_view.GetChildAt(ch_nr2);

                            // Views without a tag, or tagged with the string InfoError, are
                            // skipped. Every other tag must be a FormItemTag, or the cast throws.
                            if (ch_view2 != null && ch_view2.Tag != null && !ch_view2.Tag.Equals("InfoError"))
                            {
                                GartaTec.ClientMenu.menuActionFormitem fm = ((FormItems.FormItemTag)ch_view2.Tag).fm;

                                string orgvalue = ((FormItems.FormItemTag)ch_view2.Tag).orgvalue;
                                string value = ((FormItems.FormItemTag)ch_view2.Tag).value;
                                string hintstr = string.Empty;

                                // Every field is checked even after one has failed, so all invalid
                                // fields are marked red in a single pass.
                                if (LoadMenu.VerifyField(fm, value, ref hintstr))
                                {
                                    // Only changed values are stored. The config key is the item
                                    // name without its first character, so a name of 'xKEY' stores
                                    // under 'KEY'. Each value is written at once, so when a later
                                    // field fails, the activity stays open with earlier values
                                    // already stored.
                                    if (!value.Equals(orgvalue))
                                    {
                                        ConfClass.SetConfvarGen(fm.name.Substring(1), value, false);
                                        ActionWhenSaved((FormItems.FormItemTag)ch_view2.Tag);
                                        ch_view2.SetBackgroundColor(Color.Green);
                                    }
                                    // A valid field loses any hint left over from an earlier
                                    // failed save.
                                    if (ch_view2 is EditText)
                                    {
                                        ((EditText)ch_view2).Hint = string.Empty;
                                    }
                                }
                                else
                                {
                                    // The hint shows the message that VerifyField returned for
                                    // this field.
                                    saveok = false;
                                    ch_view2.SetBackgroundColor(Color.Red);
                                    if (ch_view2 is EditText)
                                    {
                                        ((EditText)ch_view2).Hint = hintstr;
                                    }
                                }

                            }
                        }
                    }
                }

                // The activity closes only if no field failed; otherwise the red fields stay on
                // screen for correction.
                if (saveok)
                {
                    Finish();
                }


            };

            Logging.WriteLogEntry("Edit menu loaded", Logging.LogLevels.logINFORMATIONAL, true);

        }
        protected override void OnSaveInstanceState(Bundle outState)
        {
            Logging.WriteLogEntry("OnSaveInstanceState", Logging.LogLevels.logINFORMATIONAL, true);

            base.OnSaveInstanceState(outState);
        }

        protected override void OnResume()
        {
            Logging.WriteLogEntry("OnResume", Logging.LogLevels.logINFORMATIONAL, true);
            base.OnResume();
            editInvisibleFocusHolder.InputType = Android.Text.InputTypes.Null;
            editInvisibleFocusHolder.RequestFocus();
            // Dtmf receives the static context, which is the most recently created EditMenu.
            Dtmf.context = context;
        }

        protected override void OnDestroy()
        {
            // Removes exactly the handlers added in OnCreate, so the static events stop calling
            // into this destroyed activity.
            ConfClass.onLocationConfigCallBack -= LocationConfigCallBack;
            ConfClass.onServerRefreshCallBack -= ServerRefreshCallBack;
            HandleRequest.HandleReqCallBack -= HandleReqCallBack;
            HandleRequest.HandleWebViewCallBack -= HandleWebViewCallBack;
            base.OnDestroy();
        }


        /// <summary>
        /// Runs the configuration actions for one saved item, keyed by its name without the first
        /// character. The resulting status goes to the background service start/stop check only
        /// while a binder exists and is bound. MexType is then reread, so a saved MEXDIALINGTYPE
        /// takes effect.
        /// </summary>
        public static void ActionWhenSaved(FormItems.FormItemTag fmtag)
        {
            var status_status = ConfClass.ActionsWhenSaved(fmtag.fm.name.Substring(1), fmtag.value);
            if (AndroidHelpers.binder != null && AndroidHelpers.isBound)
                BackgroundServiceHelper.CheckServicesStartStop(false, true, status_status);
            
            ConfClass.MexType = StringExtensions.GetConfInt("MEXDIALINGTYPE");
        }



        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only Ok results are handed to AttachmentHelper, using the static context. Cancelled
            // or failed results are ignored.
            if (resultCode == Result.Ok)
            {
                int attachment_responseCode = AttachmentHelper.CheckAttachmentResult(requestCode, data, context);
            }
        }
   
        private void LocationConfigCallBack()
        {
        }
        private void ServerRefreshCallBack()
        {
            // A server refresh ends status response handling with this reason text.
            SocketConnectionEngine.TerminateStatusResponseHandling("Settings Restart change URL", false, false);
        }

        private void HandleWebViewCallBack(GartaTec.ClientMenu.menu m)
        {
            // Shown through the static context, that is, on the latest created EditMenu.
            Cybebex.MessageBox.Show(context, "Handle webview for: " + m.str_resource.translate());
        }

        private void HandleReqCallBack(string errmsg)
        {
            Cybebex.MessageBox.Show(context, errmsg);
        }





    }
}
