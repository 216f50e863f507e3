/*
 * Shows user-facing messages for an Android app: toasts, a timed progress spinner, info tips added
 * to or removed from a LinearLayout, alerts with OK/Cancel or Yes/No buttons, a text-input prompt,
 * a question dialog with an optional checkbox, and incoming-call notices. Most dialogs are themed
 * through LayoutHelper with the "Popup" style and build their views from resources looked up by
 * name through CybebexRes.getResId. Work that touches views from another thread goes through
 * MRunOnUiThread.Run, which needs the context to be an Activity. The two incoming-call popups
 * share the static incomingcount as a guard. CustomDialog relies on the res_* fields being set
 * before it runs.
 */
using System;
using System.Linq;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware.Display;
using Android.OS;
using Android.Runtime;

namespace Cybebex
{
    public static partial class MessageBox
    {

        /// <summary>
        /// Guard shared by IncomingCallPopup1 and IncomingCallPopup2: whichever runs first raises
        /// it from 0 to 1, and while it stays nonzero every later call to either returns early.
        /// </summary>
        public static int incomingcount = 0;

        /// <summary>
        /// Shows a toast on the UI thread of a live activity. When the context is not an activity,
        /// or the activity is finishing, it shows the toast straight away through the application
        /// context instead. Any error from building or showing the toast is logged, not thrown.
        /// </summary>
        public static void Toasta(Context context, string message, ToastLength tl = ToastLength.Short)
        {
            // A finishing activity is no longer used to post UI work, so that case falls through
            // to the application context.
            if (context is Activity && !((Activity)context).IsFinishing)
            {
                MRunOnUiThread.Run((Activity)context, () =>
                    {
                        try
                        {
                            Toast.MakeText(LayoutHelper.ContextWrap(context, "Popup"), message, tl).Show();
                        }
                        catch (Exception e)
                        {
                            Logging.WriteLogEntry(e, "Toasta");
                        }
                    }, "MessageBox Toasta");
            }
            else
            {
                // This branch does not switch threads, so it runs on whatever thread called
                // Toasta.
                try
                {
                    Toast.MakeText(LayoutHelper.ContextWrap(Android.App.Application.Context, "Popup"), message, tl).Show();
                }
                catch (Exception e)
                {
                    Logging.WriteLogEntry(e, "Toasta");
                }
            }
        }



        /// <summary>
        /// Shows an indeterminate progress dialog and returns it. With an empty or whitespace
        /// message, the dialog's content is replaced by the "loader" drawable. Otherwise the
        /// message becomes the dialog title. When show is true, a pool thread waits timeout
        /// milliseconds and then, on the UI thread, dismisses the dialog and raises timedout. When
        /// show is false, the dismissal is queued to the UI thread at once.
        /// </summary>
        public static ProgressDialog ToastProgress(Context context, bool show = true, int timeout = 3000, string message = "", EventHandler timedout = null, Delegate work = null)
        {
            ProgressDialog dialog = new ProgressDialog(context);
            if (string.IsNullOrWhiteSpace(message))
            {
                // The loader image is looked up against AndroidHelpers.mainactivity rather than
                // the passed context.
                dialog = Android.App.ProgressDialog.Show(LayoutHelper.ContextWrap(context, "Popup"), (string)null, "", true);
                ImageView loader = new ImageView(dialog.Context);
                loader.SetImageResource(CybebexRes.getResId("loader", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.drawable));
                dialog.SetContentView(loader);
                dialog.SetInverseBackgroundForced(true);
            }
            else
            {
                dialog = Android.App.ProgressDialog.Show(LayoutHelper.ContextWrap(context, "Popup"), message, "", true);
            }

            if (show)
            {
                MThreadPool.QueueUserWorkItem(() =>
                {
                    // With the default timeout of 3000, the dialog stays up for about three
                    // seconds unless RemoveToastProgress dismisses it earlier.
                    System.Threading.Thread.Sleep(timeout);

                    // The cast requires context to be an Activity, because the dismissal must run
                    // on its UI thread.
                    MRunOnUiThread.Run((Activity)context, () =>
                    {
                        try
                        {
                            // The IsShowing check keeps timedout from firing when the dialog was
                            // already dismissed, for example by RemoveToastProgress. timedout
                            // receives the dialog as sender and null as its event args. Exceptions
                            // from dismissing are swallowed.
                            if (dialog != null && dialog.IsShowing)
                            {
                                dialog.Dismiss();
                                if (timedout != null) { timedout(dialog, null); }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }, "MessageBox Dismiss1");


                }, "MessageBox Dismiss", 50000);
            }
            else
            {

                // With show false, the dialog is dismissed as soon as the UI thread runs this
                // queued action.
                MRunOnUiThread.Run((Activity)context, () =>
                {
                    try
                    {
                        if (dialog != null && dialog.IsShowing)
                        {
                            dialog.Dismiss();
                        }
                    }
                    catch (Exception)
                    {
                    }

                }, "MessageBox dialog.Dismiss");
            }
            // Callers keep this instance so they can close it early with RemoveToastProgress.
            return dialog;
        }

        /// <summary>
        /// Dismisses directly, with no thread switch and no null check, so call it on the UI thread
        /// with the dialog returned by ToastProgress.
        /// </summary>
        public static void RemoveToastProgress(ProgressDialog progressDialog)
        {
            progressDialog.Dismiss();
        }


        /// <summary>
        /// Inflates the "infotip" layout and sets its text, info icon and popup colours. It then
        /// appends the view to v, tagged "InfoError_" plus name, which is the tag
        /// RemoveInfoErrorTipView searches for. context must be an Activity. Adding twice with the
        /// same name gives two tagged views, and one removal takes away only one of them.
        /// </summary>
        public static void AddInfoErrorTipView(Context context, string messageBoxText, string name, ref LinearLayout v)
        {
            // The message is padded with a line break on each side, so "Bad input" becomes "\nBad
            // input\n".
            messageBoxText = "\n" + messageBoxText + "\n";
            View infoView = ((Activity)context).LayoutInflater.Inflate(CybebexRes.getResId("infotip", context, CybebexRes.ResourceTypes.layout), null);

            TextView ltext = infoView.FindViewById<TextView>(CybebexRes.getResId("infotext", context, CybebexRes.ResourceTypes.id));
            ltext.Text = messageBoxText;

            ImageView iv = infoView.FindViewById<ImageView>(CybebexRes.getResId("infoicon", context, CybebexRes.ResourceTypes.id));
            int resid = CybebexRes.getResId("info", context, "drawable");

            iv.SetImageResource(resid);

            LinearLayout layout = infoView.FindViewById<LinearLayout>(CybebexRes.getResId("infolayer", context, CybebexRes.ResourceTypes.id));
            layout.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.InfoPopupBackgroundColor));
            ltext.SetTextColor(LayoutHelper.GetColor(ColorTypes.InfoPopupTextColor));

            // This tag has to match the prefix built in RemoveInfoErrorTipView.
            infoView.Tag = "InfoError_" + name;
            v.AddView(infoView);
        }

        /// <summary>
        /// Removes the first view under v that is tagged "InfoError_" plus name. A null v, or no
        /// matching view, leaves everything unchanged.
        /// </summary>
        public static void RemoveInfoErrorTipView(string name, ref LinearLayout v)
        {
            if (v != null)
            {
                View infoView = v.FindViewWithTag("InfoError_" + name);
                if (infoView != null)
                {
                    v.RemoveView(infoView);

                }
            }
        }



        /// <summary>
        /// Posts a long toast naming the caller, shown through BackgroundServiceHelper.Instance. A
        /// Handler built without a looper binds to the current thread's looper, so this must be
        /// called on a thread that has one.
        /// </summary>
        public static void IncomingCallPopup(string name, string number)
        {
            Handler mHandler = new Handler();

            mHandler.Post(() =>
            {
                Toast.MakeText(BackgroundServiceHelper.Instance, "Incoming call from " + name + " " + number, ToastLength.Long).Show();
            });
        }


        /// <summary>
        /// Shows an alert titled with the caller's name. It uses the main activity if that is set,
        /// or else the application context, wrapped in the "InfoPopup" style. Like
        /// IncomingCallPopup2, it returns early unless incomingcount is still 0.
        /// </summary>
        public static void IncomingCallPopup1(string name, string number)
        {
            if (incomingcount == 0)
            {
                incomingcount++;
            }
            else
            {
                return;
            }
            Logging.WriteLogEntry("IncomingCallPopup " + name + " " + number);
            int style = CybebexRes.getResId("InfoPopup", Android.App.Application.Context, "style");
            var alert = new AlertDialog.Builder(new Android.Views.ContextThemeWrapper(AndroidHelpers.mainactivity != null ? (Context)AndroidHelpers.mainactivity : Android.App.Application.Context, style));

            alert.SetTitle("Incoming call " + name);
            alert.Create().Show();
        }

        public static void IncomingCallPopup2(string name, string number)
        {
            if (incomingcount == 0)
            {
                incomingcount++;
            }
            else
            {
                return;
            }
            Logging.WriteLogEntry("IncomingCallPopup " + name + " " + number);

            // The window manager service is fetched from the application context and cast to its
            // .NET interface so that a window can be added outside any activity.
            IWindowManager wm = Application.Context.GetSystemService("window").JavaCast<IWindowManager>();
            // PriorityPhone places the window above ordinary app windows. NotFocusable keeps key
            // input away from it, and NotTouchModal lets touches outside it reach the windows
            // behind.
            var lp = new WindowManagerLayoutParams(
    ViewGroup.LayoutParams.FillParent,
    ViewGroup.LayoutParams.FillParent,
    WindowManagerTypes.PriorityPhone,
    WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal,
    Android.Graphics.Format.Transparent);
            // These values replace the FillParent sizes passed to the constructor, giving a 512 by
            // 75 pixel window offset to 265, 400.
            lp.Height = 75;
            lp.Width = 512;
            lp.X = 265;
            lp.Y = 400;
          
            // This overrides the Transparent format passed to the constructor.
            lp.Format = Android.Graphics.Format.Translucent;

            // The overlay is an empty yellow vertical LinearLayout tied to the application
            // context, so it does not depend on any activity being alive.
            LinearLayout mainLayout = new LinearLayout(Application.Context);
            mainLayout.SetBackgroundColor(Android.Graphics.Color.Yellow);
            mainLayout.Orientation = Android.Widget.Orientation.Vertical;

            // Held as the caller overlay, so RemoveIncomingCallPopup removes it when the call ends.
            wm.AddView(mainLayout, lp);
            LayoutHelper.lmain = mainLayout;
        }

        /// <summary>
        /// Shows the info tip layout inside an "InfoPopup"-styled dialog that closes when its
        /// content is tapped. When v is given, its screen position replaces x and y. A nonzero x
        /// pins the dialog at that point from the top-left, drops the title and makes the window
        /// background transparent. With x equal to 0 the dialog keeps its default placement, even
        /// if y is set.
        /// </summary>
        public static void InfoTip(Context context, string messageBoxText, View v = null, int x = 0, int y = 0, string caption = "")
        {
            if (v != null)
            {
                int[] loc_int = new int[2];

                // GetLocationOnScreen fills the array with the view's left and top in screen
                // pixels.
                v.GetLocationOnScreen(loc_int);

                x = loc_int[0];
                y = loc_int[1];
            }
            messageBoxText = "\n" + messageBoxText + "\n";
            View infoView = ((Activity)context).LayoutInflater.Inflate(CybebexRes.getResId("infotip", context, CybebexRes.ResourceTypes.layout), null);

            TextView ltext = infoView.FindViewById<TextView>(CybebexRes.getResId("infotext", context, CybebexRes.ResourceTypes.id));
            ltext.Text = messageBoxText;

            ImageView iv = infoView.FindViewById<ImageView>(CybebexRes.getResId("infoicon", context, CybebexRes.ResourceTypes.id));
            int resid = CybebexRes.getResId("info", context, "drawable");

            iv.SetImageResource(resid);

            LinearLayout layout = infoView.FindViewById<LinearLayout>(CybebexRes.getResId("infolayer", context, CybebexRes.ResourceTypes.id));
            layout.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.InfoPopupBackgroundColor));
            ltext.SetTextColor(LayoutHelper.GetColor(ColorTypes.InfoPopupTextColor));

            int style = CybebexRes.getResId("InfoPopup", context, "style");

            var alert = new AlertDialog.Builder(new Android.Views.ContextThemeWrapper(context, style));

            alert.SetTitle(caption);
            alert.SetView(infoView);
            AlertDialog dialog = alert.Create();

            // For example, a view at screen position 120, 640 gives x 120, and the dialog is
            // pinned there. A view at the left edge gives x 0, so the dialog is placed as usual.
            if (x != 0)
            {
                // Window features have to be requested before the dialog is shown, which is why
                // this happens between Create and Show.
                dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                WindowManagerLayoutParams lp = dialog.Window.Attributes;
                lp.Gravity = Android.Views.GravityFlags.Left | GravityFlags.Top;
                lp.X = x;
                lp.Y = y;
                lp.Width = 30;
                lp.Height = 100;
                dialog.Window.Attributes = lp;
                ColorDrawable d = new ColorDrawable(Android.Graphics.Color.Transparent);
                d.Color= (Android.Graphics.Color.Transparent);
                dialog.Window.SetBackgroundDrawable(d);
            }
            // Tapping the coloured layer cancels the dialog; the handler captures this dialog
            // instance.
            layout.Click += (sender, e) => { dialog.Cancel(); };
            dialog.Show();
        }

        /// <summary>
        /// Shows an alert with the caption, the text and the buttons for buttonType. OK and Yes
        /// call callback with true, and Cancel and No call it with false. The context falls back to
        /// the main activity and then to the application context; if both are null, nothing is
        /// shown. Exceptions from showing are swallowed, so a context that cannot host a dialog
        /// fails silently.
        /// </summary>
        public static void Show(Context context, Action<bool> callback, string messageBoxText, string caption, MessageBoxButton buttonType)
        {
            if (context == null) context = AndroidHelpers.mainactivity;
            if (context == null) context = Android.App.Application.Context;
            if (context == null) { return; }

            AlertDialog.Builder alert = LayoutHelper.CreateAlert(context, "Popup");
            alert.SetTitle(caption);
            alert.SetMessage(messageBoxText);

            // Any other buttonType value adds no buttons, and then callback is never invoked.
            // Closing the dialog without a button also never calls it.
            switch (buttonType)
            {
                case MessageBoxButton.OK:
                    alert.SetPositiveButton(MessageBoxButtonText.Ok.ToString(), (sender, e) => callback(true));
                    break;

                case MessageBoxButton.OKCancel:
                    alert.SetPositiveButton(MessageBoxButtonText.Ok.ToString(), (sender, e) => callback(true));
                    alert.SetNegativeButton(MessageBoxButtonText.Cancel.ToString(), (sender, e) => callback(false));
                    break;

                case MessageBoxButton.YesNo:
                    alert.SetPositiveButton(MessageBoxButtonText.Yes.ToString(), (sender, e) => callback(true));
                    alert.SetNegativeButton(MessageBoxButtonText.No.ToString(), (sender, e) => callback(false));
                    break;
            }
            try
            {
                alert.Show();
            }
            catch (Exception)
            {
            }
        }

        internal static void Show(string resp)
        {
            // Passes no context, so Show falls back to the main activity before the application
            // context.
            MessageBox.Show((Context)null, resp);
        }

        /// <summary>
        /// Shows the "StatusDetails" layout with its input row visible, an image taken from
        /// residstring, the prompt text and defaulttext filled in. The OK button dismisses the
        /// dialog and passes the typed text to yes. The other button dismisses it and forwards its
        /// click to no.
        /// </summary>
        public static void GetUserString(Context context, LayoutInflater theinflater, TeltaLix.GetUserStringCallback yes, EventHandler no, string text, string defaulttext = "", string residstring = "hanvisa24")
        {
            if (context == null) context = AndroidHelpers.mainactivity;
            if (context == null) context = Android.App.Application.Context;
            // When the context is not an Activity, the inflater is not filled in, so such callers
            // must pass one themselves.
            if (theinflater == null && context is Activity) { theinflater = ((Activity)context).LayoutInflater; }

            AlertDialog.Builder alert = LayoutHelper.CreateAlert(context, "Popup");
            AlertDialog alertdialog = alert.Create();

            View popupview = theinflater.Inflate(CybebexRes.getResId("StatusDetails", context, CybebexRes.ResourceTypes.layout), null);

            popupview.FindViewById<LinearLayout>(CybebexRes.getResId("preslayout2", context, CybebexRes.ResourceTypes.id)).Visibility = ViewStates.Visible;


            Button yesButton = popupview.FindViewById<Button>(CybebexRes.getResId("okbutton", context, CybebexRes.ResourceTypes.id));
            Button noButton = popupview.FindViewById<Button>(CybebexRes.getResId("removebutton", context, CybebexRes.ResourceTypes.id));



            ImageView picture = popupview.FindViewById<ImageView>(CybebexRes.getResId("presimage", context, CybebexRes.ResourceTypes.id));

            TextView eventText = popupview.FindViewById<TextView>(CybebexRes.getResId("prestext", context, CybebexRes.ResourceTypes.id));
            EditText userstring = popupview.FindViewById<EditText>(CybebexRes.getResId("textInputEditText1", context, CybebexRes.ResourceTypes.id));
            picture.SetImageResource(CybebexRes.getResId(residstring, context, CybebexRes.ResourceTypes.drawable));
            yesButton.Text = StringExtensions.translate("genok");
            noButton.Text = StringExtensions.translate("exitdefaultno");
            eventText.Text = text;
            userstring.Text = defaulttext;

            // The button texts come from the translation keys "genok" and "exitdefaultno".
            yesButton.Click += (sender, e) =>
            {
                alertdialog.Dismiss();
                if (yes != null) { yes(userstring.Text); }
            };

            noButton.Click += (sender, e) =>
            {
                alertdialog.Dismiss();
                if (no != null) { no(sender, e); }
            };
            alert = LayoutHelper.CreateAlert(context, "Popup");
            alert.SetView(null);
            alert.SetView(popupview);
            // Both click handlers capture the variable alertdialog, so reassigning it here makes
            // them dismiss the dialog created and shown below.
            alertdialog = null;
            alertdialog = alert.Create();
            alertdialog.Show();
        }

        /// <summary>
        /// Uses the same "StatusDetails" layout as GetUserString, but with the input row and the
        /// text field hidden, leaving the image, the text and two buttons. Each button dismisses
        /// the dialog first and then forwards its click to yes or no if that handler is set.
        /// </summary>
        public static void YesNo(Context context, LayoutInflater theinflater, EventHandler yes, EventHandler no, string text, string residstring = "hanvisa24")
        {
            if (context == null) context = AndroidHelpers.mainactivity;
            if (context == null) context = Android.App.Application.Context;
            if (theinflater == null && context is Activity)
            {
                theinflater = ((Activity)context).LayoutInflater;
            }

            AlertDialog.Builder alert = LayoutHelper.CreateAlert(context, "Popup");
            AlertDialog alertdialog = alert.Create();

            View popupview = theinflater.Inflate(CybebexRes.getResId("StatusDetails", context, CybebexRes.ResourceTypes.layout), null);

            Button yesButton = popupview.FindViewById<Button>(CybebexRes.getResId("okbutton", context, CybebexRes.ResourceTypes.id));
            Button noButton = popupview.FindViewById<Button>(CybebexRes.getResId("removebutton", context, CybebexRes.ResourceTypes.id));

            ImageView picture = popupview.FindViewById<ImageView>(CybebexRes.getResId("presimage", context, CybebexRes.ResourceTypes.id));

            TextView eventText = popupview.FindViewById<TextView>(CybebexRes.getResId("prestext", context, CybebexRes.ResourceTypes.id));
            picture.SetImageResource(CybebexRes.getResId(residstring, context, CybebexRes.ResourceTypes.drawable));

            // Both the input row and the field itself are set to Gone, so they take no space in
            // the dialog.
            popupview.FindViewById<LinearLayout>(CybebexRes.getResId("preslayout2", context, CybebexRes.ResourceTypes.id)).Visibility = ViewStates.Gone;
            popupview.FindViewById<EditText>(CybebexRes.getResId("textInputEditText1", context, CybebexRes.ResourceTypes.id)).Visibility = ViewStates.Gone;

            yesButton.Text = StringExtensions.translate("genok");
            noButton.Text = StringExtensions.translate("exitdefaultno");
            eventText.Text = text;

            yesButton.Click += (sender, e) =>
            {
                alertdialog.Dismiss();
                if (yes != null) { yes(sender, e); }
            };

            noButton.Click += (sender, e) =>
            {
                alertdialog.Dismiss();
                if (no != null) { no(sender, e); }
            };
            alert = LayoutHelper.CreateAlert(context, "Popup");
            alert.SetView(null);
            alert.SetView(popupview);
            // As in GetUserString, the handlers attached above dismiss this final instance through
            // the captured variable.
            alertdialog = null;
            alertdialog = alert.Create();
            alertdialog.Show();
        }

        /// <summary>
        /// Shows an OK-only alert with an empty caption; the button's result is discarded.
        /// </summary>
        public static void Show(Context context, string messageBoxText)
        {
            MessageBox.Show(context, new Action<bool>((b) => { }), messageBoxText, "", MessageBoxButton.OK);
        }

        /// <summary>
        /// Same as the previous overload, but with a caption.
        /// </summary>
        public static void Show(Context context, string messageBoxText, string caption)
        {
            MessageBox.Show(context, new Action<bool>((b) => { }), messageBoxText, caption, MessageBoxButton.OK);
        }

        /// <summary>
        /// Resource ids for CustomDialog's layout and its views. They are used directly for
        /// inflation and lookup, so they must be set before CustomDialog runs.
        /// </summary>
        public static int res_layout_question;
        public static int res_id_qbutton1;
        public static int res_id_qbutton2;
        public static int res_id_qcheckbox;
        public static int res_id_qtext;
        public static int res_id_qheader;

        /// <summary>
        /// On the activity's UI thread, builds a "Popup"-themed dialog from res_layout_question
        /// with a header, text and an optional checkbox. The yes button calls okyescallback with
        /// the checkbox state and then dismisses. The no button only dismisses and never calls
        /// back. context must be an Activity.
        /// </summary>
        public static void CustomDialog(Context context, string headertext, string textin, string cancelnotext, string yesoktext, Action<bool> okyescallback, string checktext = "", bool checkedstate = false)
        {
            MRunOnUiThread.Run((Activity)context, () =>
                {
                    AlertDialog.Builder alert = LayoutHelper.CreateAlert(context, "Popup");

                    View popupview = LayoutInflater.From(context).Inflate(res_layout_question, null);
                    Button vyes = popupview.FindViewById<Button>(res_id_qbutton1);
                    Button vno = popupview.FindViewById<Button>(res_id_qbutton2);
                    CheckBox check = popupview.FindViewById<CheckBox>(res_id_qcheckbox);
                    TextView text = popupview.FindViewById<TextView>(res_id_qtext);
                    TextView header = popupview.FindViewById<TextView>(res_id_qheader);
                    alert.SetView(popupview);
                    AlertDialog alertdialog = alert.Create();
                    text.Text = textin;
                    header.Text = headertext;
                    // An empty checktext hides the checkbox. The callback then receives whatever
                    // Checked state the layout gives it.
                    if (checktext.Equals(""))
                        check.Visibility = ViewStates.Gone;

                    else
                    {
                        check.Text = checktext;
                        check.Checked = checkedstate;
                    }

                    vno.Click += (sender, e) =>
                    {
                        alertdialog.Dismiss();
                    };
                    vyes.Click += (sender, e) =>
                    {
                        // The callback runs before Dismiss, so an exception thrown from it leaves
                        // the dialog open.
                        okyescallback(check.Checked);
                        alertdialog.Dismiss();
                    };
                    alertdialog.Show();

                }, "MessageBox CustomDialog");
        }
    }
}
