/*
 * Static shortcuts that pass yes/no questions, text prompts and short toasts on to MessageBox,
 * with default values for the resource id and the default text.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Java.Text;
using Android.Graphics;
using Android.Speech.Tts;
using TeltaLix;


namespace Cybebex
{
    public static class MAsk
    {
        /// <summary>
        /// Frågar användaren om han vill bli kopplad
        /// </summary>
        /// <param name="yes"></param>
        /// <param name="no"></param>
        public static void Ask(string title, string message, EventHandler yes, EventHandler no, string residstring = "hanvisa24")
        {
            // The yes and no handlers go straight to MessageBox.YesNo, together with message and
            // residstring.
            MessageBox.YesNo(null, null, yes, no, message, residstring);
         }
        public static void Input(string title, string message, GetUserStringCallback yes, EventHandler no, string defaultstring = "", string residstring = "hanvisa24", Context context = null)
        {
            // defaultstring and context are passed on as given; context stays null unless the
            // caller supplies one.
            MessageBox.GetUserString(context, null, yes, no, message, defaultstring, residstring);

        }

        public static void Toast(string message)
        {
            // Uses the application context, so no activity is needed, and the toast is always
            // short.
            MessageBox.Toasta(global::Android.App.Application.Context, message, ToastLength.Short);

        }

    }
}
