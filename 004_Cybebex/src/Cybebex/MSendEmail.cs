/*
 * Opens a chooser for composing an email with a mailto address, subject, body and file attachment.
 * SendEmail always returns true, and Dispose does nothing.
 */
using System;
using TeltaLix;
using Android.Content;
using Android.App;
using Android.Net;
using Android.OS;
using Java.Net;
using Java.IO;

namespace Cybebex
{
	public class MSendEmail: ISendEmail, IDisposable
	{
		public MSendEmail ()
		{

		}

		#region ISendEmail

		public void Dispose()
		{
		}

		public bool SendEmail(string emailadresses, string title, string body, string attachmentfilepath = "")
        {
            var email = new Intent(Intent.ActionSendto, Android.Net.Uri.FromParts("mailto", emailadresses, null));
            Android.Net.Uri path = Android.Net.Uri.FromFile(new File(attachmentfilepath));

            email.PutExtra(Intent.ExtraStream, path);
            email.PutExtra(Intent.ExtraEmail, new[] { emailadresses });
            email.PutExtra(Intent.ExtraSubject, title);
            email.PutExtra(Intent.ExtraText, body);
            // The chooser lets the user pick the mail app, and the call only starts that activity,
            // so true means the chooser was launched, not that mail was sent.
            AndroidHelpers.mainactivity.StartActivity(Intent.CreateChooser(email, "Send email..."));

            return true;
        }
        #endregion
    }

}
