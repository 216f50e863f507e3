/*
 * Launches the capture and pick activities for chat attachments, turns their results into bytes
 * that go to ConfClass.SendAttachment, and opens received attachments in a viewer. A launcher,
 * either a button in ShowAttachmentPopup's grid or ExecuteAttachmentButton, picks a request code
 * from IntentRequests. For capture it first calls CreateDirectoryForPictures and sets the static
 * _file to the intended output file. CheckAttachmentResult takes the activity result with that
 * same code, reads _file or rebuilds it from the returned data, loads the bytes, checks the size
 * and sends them. Location sharing needs no activity round trip and sends the stored coordinates
 * as text bytes at once.
 */
using System;
using System.IO;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Net;
using Android.Provider;
using Android.Widget;
using GartaTec;
using System.Collections.Generic;
using Android.Views;
using Android.OS;
using Newtonsoft.Json;
using Path = System.IO.Path;
using Uri = Android.Net.Uri;
using MobComm = TeltaLix.MobComm;
using Message = TeltaLix.MobComm.Message;
using UserStatus = TeltaLix.MobComm.UserStatus;

namespace Cybebex
{
    public static partial class AttachmentHelper
    {
        /// <summary>
        /// Request codes that the launchers below hand to StartActivityForResult and that
        /// CheckAttachmentResult matches again, so each value is distinct. ExecuteAttachmentButton
        /// and the popup's take-picture button also use the literals 2 and 5, which equal
        /// REQUEST_PIC_CAPTURE and REQUEST_MYPIC_CAPTURE.
        /// </summary>
        public static class IntentRequests
        {
            public const int REQUEST_VIDEO_CAPTURE = 1;
            public const int REQUEST_PIC_CAPTURE = 2;
            public const int REQUEST_AUDIO_CAPTURE = 3;
            public const int REQUEST_DOCUMENT_CAPTURE = 4;
            public const int REQUEST_MYPIC_CAPTURE = 5;
            public const int REQUEST_MYPIC_CHOOSE = 6;
            public const int REQUEST_PIC_CHOOSE = 7;
            public const int REQUEST_AUDIO_CHOOSE = 8;
            public const int REQUEST_VIDEO_CHOOSE = 9;
            /// <summary>
            /// CheckAttachmentResult accepts CROP but sets no type for it, so it ends at the _file
            /// check with whatever file is already stored.
            /// </summary>
            public const int CROP = 10;
        }

        /// <summary>
        /// The file that the current capture or pick refers to. Capture launchers set it before
        /// starting the activity, and CheckAttachmentResult reads it afterwards and may replace it.
        /// Because it is static, only one pending attachment is tracked, and a second launch
        /// overwrites the first.
        /// </summary>
        public static Java.IO.File _file;
        /// <summary>
        /// Output folder for captured files. CreateDirectoryForPictures sets it, and it must run
        /// before a capture launcher builds _file from it.
        /// </summary>
        public static Java.IO.File _dir;
        /// <summary>
        /// The dialog last built by ShowAttachmentPopup; its click handlers dismiss it before they
        /// act. ExecuteAttachmentButton passes this same field on to PickADocument.
        /// </summary>
        public static AlertDialog alertdialog;
        /// <summary>
        /// Absolute path of _dir, refreshed on each CreateDirectoryForPictures call.
        /// </summary>
        public static string attachmentDirectory;


        /// <summary>
        /// Looks up the lower-cased extension, dot included, in MobComm._mappings. For example
        /// "/sdcard/a/Photo.JPG" gives ".jpg" and returns whatever type that key maps to; an
        /// extension with no entry returns an empty string.
        /// </summary>
        public static string GetAttachmentMime(Message message)
        {
            string result = "";
            string currentextension = GetAttachmentExtension(message);
            if (MobComm._mappings.ContainsKey(currentextension))
            {
                result = MobComm._mappings[currentextension];
            }
            return result;
        }

        /// <summary>
        /// Forwards to ConfClass.SendAttachment with a null description, mapping the trailing
        /// argument to its NORMAL_UP parameter. CheckAttachmentResult and GetMyLocation both send
        /// through here, and each passes 0.
        /// </summary>
        internal static void SendAttachment(byte[] attachment, int attachmenttype, string path, string chatuserid, string mainuserid, string messagetext, int nORMAL_UP)
        {
            ConfClass.SendAttachment(attachment, attachmenttype, path, chatuserid, mainuserid, messagetext, attachmentDescription: null, NORMAL_UP: nORMAL_UP);
        }

        /// <summary>
        /// Opens a stored attachment in an app that handles its type. The path must be non-blank
        /// and pass MFile.Exists; otherwise only a message box appears.
        /// </summary>
        public static void ShowAttachment(Context context, Message message)
        {
            if (!string.IsNullOrWhiteSpace(message.localfilepath) && MFile.Exists(message.localfilepath))
            {
                try
                {
	                var file = new Java.IO.File(message.localfilepath);
	                var intent = new Intent(Intent.ActionView, Uri.FromFile(file));
	                // Android clears the data when only the type is set, and clears the type when
	                // only the data is set, so both are set together here. The URI is the same
	                // file URI as in the constructor, and the type comes from GetAttachmentMime.
	                intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(message.localfilepath)), GetAttachmentMime(message));
	                context.StartActivity(intent);
                }
                catch (Exception ex)
                {
                    // Any failure while starting the viewer, for example when no activity handles
                    // the type, is shown with the exception text rather than thrown.
                    MessageBox.Show(context, "Invalid Attachment\n" + ex.Message);
                }
            }
            else
            {
                MessageBox.Show(context, "Invalid Attachment");
            }
        }

        /// <summary>
        /// Returns the extension of localfilepath as Path.GetExtension gives it, leading dot
        /// included, lower-cased; a blank path gives an empty string. GetAttachmentMime keys its
        /// lookup on this value.
        /// </summary>
        public static string GetAttachmentExtension(Message message)
        {
            string extension = "";
            if (!string.IsNullOrWhiteSpace(message.localfilepath))
            {
                extension = Path.GetExtension(message.localfilepath);
            }
            return extension.ToLower();
        }

        /// <summary>
        /// Text that CheckAttachmentResult sends along with the next attachment, so callers set it
        /// before the result arrives. Location sharing sends an empty text instead.
        /// </summary>
        public static string currentmessagetext = String.Empty;

        /// <summary>
        /// Handles an activity result for one of the IntentRequests codes: it works out the
        /// attachment type and the file, reads the bytes, checks the size and sends. It returns
        /// false only when the bytes can't be read or ConfClass.AttachmentToBig rejects them. Every
        /// other outcome returns true, including an attachment that was reported invalid by a
        /// message box. For the pick codes, data must be non-null, since data.Data is read without
        /// a check.
        /// </summary>
        public static bool CheckAttachmentResult(int requestCode, Intent data, Context context, UserStatus us, int chatgroup)
        {
            // contentUri is only written to the log for picture types; the bytes always come from
            // _file.
            Android.Net.Uri contentUri = null;
            bool bValidAttachment = false;
            // NORMAL_UP stays 0 on every path and is passed through to SendAttachment.
            int NORMAL_UP = 0;
            int attachmenttype = Message.attachmentType_none;
            bool result = true;
            String filepath = String.Empty;
            switch (requestCode)
            {
                // For pick results, the chosen item comes back as data.Data, and each branch turns
                // it into the new _file.
                case IntentRequests.REQUEST_DOCUMENT_CAPTURE:
                case IntentRequests.REQUEST_MYPIC_CHOOSE:
                case IntentRequests.REQUEST_PIC_CHOOSE:
                case IntentRequests.REQUEST_AUDIO_CHOOSE:
                case IntentRequests.REQUEST_VIDEO_CHOOSE:
                    if (data.Data != null)
                    {                        
                        if (requestCode == IntentRequests.REQUEST_MYPIC_CHOOSE)
                        {
                            attachmenttype = Message.attachmentType_MyPic;
                            // GetPathToImage resolves the returned URI against the media store's
                            // data column; a null result means no file path was found.
                            filepath = DirectorySearch.GetPathToImage(context, data.Data, MediaStore.MediaColumns.Data);                            
                            // Only the my-picture branch shows its own error for a null path;
                            // the other pick branches leave _file null for the check below.
                            if(filepath == null)
                            {
                                MessageBox.Show(context, "Could get attachment file error");
                                bValidAttachment = false;
                            }
                            else
                            {
                                _file = new Java.IO.File(filepath);
                            }
                        }
                        else if (requestCode == IntentRequests.REQUEST_PIC_CHOOSE)
                        {
                            attachmenttype = Message.attachmentType_Pic;
                            filepath = DirectorySearch.GetPathToImage(context, data.Data, MediaStore.MediaColumns.Data);
                            // A null path leaves _file null, and the common check after the switch
                            // reports it, as it does for the audio and video branches.
                            _file = filepath == null ? null : new Java.IO.File(filepath);
                        }
                        else if (requestCode == IntentRequests.REQUEST_AUDIO_CHOOSE)
                        {
                            attachmenttype = Message.attachmentType_Sound;
                            filepath = DirectorySearch.GetPathToImage(context, data.Data, MediaStore.MediaColumns.Data);
                            _file = filepath == null ? null : new Java.IO.File(filepath);
                        }
                        else if (requestCode == IntentRequests.REQUEST_VIDEO_CHOOSE)
                        {
                            attachmenttype = Message.attachmentType_Video;
                            filepath = DirectorySearch.GetPathToImage(context, data.Data, MediaStore.MediaColumns.Data);
                            _file = filepath == null ? null : new Java.IO.File(filepath);
                        }
                        else
                        {
                            // Documents use the URI itself rather than a media store lookup,
                            // since a picked document need not be in the media store; content
                            // URIs are copied to a local file first.
                            attachmenttype = MobComm.AttachmentTypes.FILE; //Document
                            // CopyContentToFile returns null when the provider gives no stream,
                            // and that null reaches the _file check below as an error.
                            _file = ContentResolver.SchemeContent.Equals(data.Data.Scheme) ? CopyContentToFile(context, data.Data) : new Java.IO.File(data.Data.Path);
                        }

                        // contentUri is built from the final file, so the log below shows the URI
                        // form of the same path that is read.
                        if (_file != null)
                        {
                            contentUri = Uri.FromFile(_file);
                            bValidAttachment = true;
                        }
                    }
                    break;
                // Video capture is launched without an output extra, so _file only marks that a
                // capture is pending: this gate needs it non-null. The recording's actual path
                // comes from the result URI in data.Data and replaces _file.
                case IntentRequests.REQUEST_VIDEO_CAPTURE:
                    if (_file != null)
                    {
                        contentUri = Uri.FromFile(_file);
                        filepath = DirectorySearch.GetPathToImage(context, data.Data, MediaStore.MediaColumns.Data);
                        _file = new Java.IO.File(filepath);
                        attachmenttype = Message.attachmentType_Video;
                        bValidAttachment = true;
                    }
                    break;
                // Audio capture does pass _file as the output extra, but the path is still
                // resolved again from data.Data, so the recorder's returned URI decides which file
                // is sent.
                case IntentRequests.REQUEST_AUDIO_CAPTURE:
                    if (_file != null)
                    {
                        contentUri = Uri.FromFile(_file);
                        filepath = DirectorySearch.GetPathToImage(context, data.Data, MediaStore.MediaColumns.Data);
                        _file = new Java.IO.File(filepath);                        
                        attachmenttype = Message.attachmentType_Sound;
                        bValidAttachment = true;
                    }
                    break;
                // Picture capture writes to the file named in the launch intent's output extra, so
                // the _file set by the launcher is used as it is and data is not read here.
                case IntentRequests.REQUEST_PIC_CAPTURE:
                case IntentRequests.REQUEST_MYPIC_CAPTURE:
                    if (_file != null)
                    {
                        if (requestCode == IntentRequests.REQUEST_MYPIC_CAPTURE)
                        {
                            attachmenttype = Message.attachmentType_MyPic;
                            bValidAttachment = true;
                        }
                        else
                        {
                            attachmenttype = Message.attachmentType_Pic;
                            bValidAttachment = true;
                        }
                    }
                    break;
                case IntentRequests.CROP:
                    break;
            }

            // Common gate for every branch: a result whose _file is still null, or has no absolute
            // path, is reported and not sent.
            if (_file == null ||_file.AbsolutePath==null)
            {
                MessageBox.Show(context, "Could get attachment file error");
                bValidAttachment = false;
            }
            if(bValidAttachment)
            {
                // Without a user status, the recipient id stays "0" and the main user id stays
                // empty; with one, both come from it.
                string chatuserid = "0";
                string mainchatuserid = string.Empty;
                var chatgroupstring = "g" + chatgroup;
                if (us != null)
                {
                    chatgroup = -1;
                    chatuserid = us.userid;
                    mainchatuserid = us.MainUserId; 
                }

                byte[] attachment = null;
                // Own and chat pictures are loaded through BitmapHelpers.LoadBitmapPRotation on
                // the file path, and every other type is read as raw bytes. A null from either
                // load stops the send with a message and a false return.
                if (attachmenttype == MobComm.Message.attachmentType_MyPic || attachmenttype == MobComm.Message.attachmentType_Pic)
                {
                    Logging.WriteLogEntry("AttachmentHelper._file.AbsolutePath: " + _file.AbsolutePath);
                    Logging.WriteLogEntry("AttachmentHelper._file.Path: " + _file.Path);

                    if (contentUri != null)
                    {
                        Logging.WriteLogEntry("contentUri.ToString(): " + contentUri.ToString());
                        Logging.WriteLogEntry("contentUri.Path: " + contentUri.Path);
                    }
                    attachment = BitmapHelpers.LoadBitmapPRotation(_file.Path);
                }
                else
                {
                    // For a document copied from a content URI, this absolute path is the cache
                    // copy.
                    attachment = MFile.ReadAllBytes(_file.AbsolutePath);
                }

                if (attachment == null)
                {
                    MessageBox.Show(context, "Could get attachment read file error");
                    return false;
                }
                string sReturn = string.Empty;
                // AttachmentToBig takes the type and byte count. When it returns true it has
                // filled sReturn with the text shown to the user, and the method returns false
                // without sending.
                if (ConfClass.AttachmentToBig(attachmenttype, attachment.Length, ref sReturn))
                {
                    MessageBox.Show(context, sReturn);                    
                    return false;
                }                
                // The send uses the file's absolute path and the static currentmessagetext.
                SendAttachment(attachment, attachmenttype, _file.AbsolutePath, chatuserid, mainchatuserid, AttachmentHelper.currentmessagetext, NORMAL_UP);
            }

            return result;
        }    

        /// <summary>
        /// Copies a content URI's stream into the app cache directory, named after the last segment
        /// of the URI path; for example "/document/1234" becomes cache file "1234". File.Create
        /// truncates an existing file of that name, so a later pick with the same segment
        /// overwrites it. Returns null, and writes no file, when the resolver gives no stream.
        /// </summary>
        private static Java.IO.File CopyContentToFile(Context context, Uri uri)
        {
            var target = new Java.IO.File(context.CacheDir, Path.GetFileName(uri.Path));
            // The using blocks dispose both streams even when CopyTo throws; the exception itself
            // is not caught here.
            using (var input = context.ContentResolver.OpenInputStream(uri))
            {
                if (input == null)
                {
                    return null;
                }
                using (var output = System.IO.File.Create(target.AbsolutePath))
                {
                    input.CopyTo(output);
                }
            }
            return target;
        }

        /// <summary>
        /// Sends the user's stored coordinates as a location attachment when the LOCATIONON setting
        /// is on and both gpslat and gpslong are non-blank; otherwise it asks the user to turn
        /// location on.
        /// </summary>
        public static void GetMyLocation(Context context, string chatuserid, string mainchatuserid)
        {
            if(StringExtensions.GetConfBool("LOCATIONON")
               && StatusDataHandler.myuserstatus != null && !String.IsNullOrWhiteSpace(StatusDataHandler.myuserstatus.gpslat) && !String.IsNullOrWhiteSpace(StatusDataHandler.myuserstatus.gpslong)
              )
            {
                // The payload is the two values with decimal commas changed to dots, joined by a
                // comma and UTF-8 encoded: gpslat "48,1374" and gpslong "11,5755" give the text
                // "48.1374,11.5755". The path is the user id plus "_location.jpg", and the message
                // text is empty.
                SendAttachment(
                     Encoding.UTF8.GetBytes(StatusDataHandler.myuserstatus.gpslat.Replace(',', '.') + "," + StatusDataHandler.myuserstatus.gpslong.Replace(',', '.')),
                    MobComm.Message.attachmentType_MyPicLocation,
                    StatusDataHandler.myuserstatus.userid + "_location.jpg",
                    chatuserid, mainchatuserid, "", 0);

            }
            else
            {
                // This branch also runs when coordinates are stored but LOCATIONON is off, and
                // then it clears them as well.
                MessageBox.Show(context, StringExtensions.translate("genturnonlocation"));
                if (StatusDataHandler.myuserstatus != null)
                {

                    // The clearing takes mystatussyncobj, so it doesn't interleave with other code
                    // that locks on that object while it touches myuserstatus.
                    lock (StatusDataHandler.mystatussyncobj) 
                    { 
                            StatusDataHandler.myuserstatus.gpslat = string.Empty; 
                            StatusDataHandler.myuserstatus.gpslong = string.Empty; 
                    }
                }
            }
        }

        /// <summary>
        /// Starts a GET_CONTENT chooser for openable items of the given MIME type straight away,
        /// and the result comes back with request code intreq. context must be an Activity, because
        /// it is cast for StartActivityForResult. Only a missing handler is caught; other
        /// exceptions propagate.
        /// </summary>
        public static void PickADocument(Context context, AlertDialog alertdialog, int intreq, String minmeType = "image/*")
        {
            try
            {
                Intent intent = new Intent();
                intent.SetType(minmeType);
                intent.PutExtra("CONTENT_TYPE", minmeType);
                intent.AddCategory(Intent.CategoryOpenable);
                intent.SetAction(Intent.ActionGetContent);

                // The size limit comes from ConfClass.GetAttachmentLimit(4) whatever the MIME
                // type, and it is sent as a string extra.
                int attachsizelimit = (int)ConfClass.GetAttachmentLimit(4);
                intent.PutExtra(Intent.ExtraSizeLimit, attachsizelimit.ToString());
                
                ((Activity)context).StartActivityForResult(Intent.CreateChooser(intent, "Select a File"), intreq);
            }
            catch (ActivityNotFoundException)
            {
                MessageBox.Show(context, "No suitable File Manager was found.");
            }
        }

        /// <summary>
        /// Does the same launch as the overload above, but deferred: it attaches a click handler to
        /// button that dismisses alertdialog and then starts the chooser. The dialog is captured
        /// when the handler is attached, so callers must pass a dialog that already exists;
        /// ShowAttachmentPopup does so by creating it before its button loop.
        /// </summary>
        public static void PickADocument(ImageButton button, Context context, AlertDialog alertdialog, int intreq, String minmeType = "image/*")
        {               
            button.Click += delegate
            {
                alertdialog.Dismiss();
                try
                {
                    Intent intent = new Intent();
                    intent.SetType(minmeType);
                    intent.PutExtra("CONTENT_TYPE", minmeType); ;
                    intent.AddCategory(Intent.CategoryOpenable);
                    intent.SetAction(Intent.ActionGetContent);

                    int attachsizelimit = (int)ConfClass.GetAttachmentLimit(4);
                    intent.PutExtra(Intent.ExtraSizeLimit, attachsizelimit.ToString());

                    ((Activity)context).StartActivityForResult(Intent.CreateChooser(intent, "Select a File"), intreq);
                }
                catch (ActivityNotFoundException)
                {
                    MessageBox.Show(context, "No suitable File Manager was found.");
                }
            };           
        }

        /// <summary>
        /// Runs an attachment action by button id without the popup. Uses the main activity, which
        /// starts the actions for a result and receives it.
        /// </summary>
        public static void ExecuteAttachmentButton(int id, UserStatus us, bool onlypic = false)
        {            
            // Every action below uses AndroidHelpers.mainactivity as context; it must be set and
            // must be an Activity for the casts.
            Context context = AndroidHelpers.mainactivity;
            int attachmenttype = Message.attachmentType_Mystatus;
            int request = 0;
            // Button ids match those in ShowAttachmentPopup, and id 6 or any unknown id does
            // nothing. us must be non-null for ids 1, 2, 3 and 5, which read its user id.
            switch (id)
            {
                case 1: // take pic
                    if (IsThereAnAppToTakePictures(context))
                    {
                        CreateDirectoryForPictures();
                        // 2 and 5 equal REQUEST_PIC_CAPTURE and REQUEST_MYPIC_CAPTURE, so
                        // CheckAttachmentResult later sends the result as a chat picture or, with
                        // onlypic, as the user's own picture.
                        request = 2;
                        attachmenttype = Message.attachmentType_Pic;
                        if (onlypic)
                        {
                            request = 5;
                            attachmenttype = Message.attachmentType_MyPic;
                        }
                        var intent = new Intent(MediaStore.ActionImageCapture);
                        string filename = ConfClass.GetAttachmentFileName(us.userid, attachmenttype) + ".jpg";
                        _file = new Java.IO.File(_dir, filename);
                        // The output extra makes the camera write to _file, which is why
                        // CheckAttachmentResult can use _file without reading the returned data.
                        intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(_file));

						int attachsizelimit = (int)ConfClass.GetAttachmentLimit(attachmenttype);
                        intent.PutExtra(Intent.ExtraSizeLimit, attachsizelimit.ToString());
                        ((Activity)context).StartActivityForResult(intent, request);
                    }
                    break;
                case 2: // take video
                    if (IsThereAnAppToTakePictures(context))
                    {
                        CreateDirectoryForPictures();
                        var intent = new Intent(MediaStore.ActionVideoCapture);
                        attachmenttype = Message.attachmentType_Video;
                        string filename = ConfClass.GetAttachmentFileName(us.userid, attachmenttype) + ".jpg";
                        // No output extra is set here. _file only needs to be non-null for
                        // CheckAttachmentResult, which takes the recorded video's path from the
                        // result URI.
                        _file = new Java.IO.File(_dir, filename);
	                    
						int attachsizelimit = (int)ConfClass.GetAttachmentLimit(attachmenttype);
                        intent.PutExtra(Intent.ExtraSizeLimit, attachsizelimit.ToString());
                        ((Activity)context).StartActivityForResult(intent, IntentRequests.REQUEST_VIDEO_CAPTURE);
                    }
                    break;
                case 3: // take sound
                    if (IsThereAnAppToTakePictures(context))
                    {
                        CreateDirectoryForPictures();
                        var intent = new Intent("android.provider.MediaStore.RECORD_SOUND");
                        attachmenttype = Message.attachmentType_Sound;
                        string filename = ConfClass.GetAttachmentFileName(us.userid, attachmenttype) + ".mp3";

                        _file = new Java.IO.File(_dir, filename);
                        intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(_file));

						int attachsizelimit = (int)ConfClass.GetAttachmentLimit(attachmenttype);
                        intent.PutExtra(Intent.ExtraSizeLimit, attachsizelimit.ToString());
						((Activity)context).StartActivityForResult(intent, IntentRequests.REQUEST_AUDIO_CAPTURE);
                    }
                    break;
                case 4: // choose document/file
                    // Documents accept any MIME type and come back under REQUEST_DOCUMENT_CAPTURE;
                    // CheckAttachmentResult copies them into the cache when they arrive as a
                    // content URI.
                    PickADocument(context, alertdialog, IntentRequests.REQUEST_DOCUMENT_CAPTURE, "*/*");
                    break;
                case 5: // location
                    GetMyLocation(context, us.userid, us.MainUserId);
                    break;
                case 8: // choose image
                    // onlypic turns a chosen image into the user's own picture by switching to
                    // REQUEST_MYPIC_CHOOSE.
                    int request_choose_pic = IntentRequests.REQUEST_PIC_CHOOSE;

                    if (onlypic)
                    {
                        request_choose_pic = IntentRequests.REQUEST_MYPIC_CHOOSE;
                    }
                    PickADocument(context, alertdialog, request_choose_pic, "image/*");
                    break;
                case 7: // choose video 
                    PickADocument(context, alertdialog, IntentRequests.REQUEST_VIDEO_CHOOSE, "video/*");
                    break;
                case 9: // choose audio
                    PickADocument(context, alertdialog, IntentRequests.REQUEST_AUDIO_CHOOSE, "audio/*");
                    break;
                case 10: // delete pic
                    {
                        // DeleteUserPic reports through a StatusCommandDone callback. Any response
                        // other than exactly "OK" is shown, and the message box is posted to the
                        // activity's UI thread through MRunOnUiThread.Run.
                        ConfClass.DeleteUserPic(
                    new StatusDataHandler.StatusCommandDone(
                        (userstatus) =>
                        {
                            if (!userstatus.response.Equals("OK"))
                            {
                                MRunOnUiThread.Run((Activity)context, () =>
                                {
                                    MessageBox.Show(context, userstatus.response);
                                }, "DeleteUserPic", true);
                            }
                        }));
                    }
                    break;
                case 11: // share contact
                    {
                        // Shares the current user's own status, not us.
                        AndroidHelpers.SendContactInfo(StatusDataHandler.myuserstatus, context);
                    }
                    break;


                case 6: // capture my pic
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills a three-by-three grid of pre-laid-out cells in view with the buttons that
        /// AttachmentButtons returns for ConfClass.osid and onlypic, wires each button to its
        /// action and shows the dialog. Cells are looked up by resource names built from row and
        /// column, such as "but_1_2". The layout must therefore define attrow_r, wrapper_r_c,
        /// but_r_c and text_r_c for every cell used.
        /// </summary>
        public static void ShowAttachmentPopup(Context activity, ref View view, UserStatus us, bool onlypic = false)
        {
            AlertDialog.Builder builder = LayoutHelper.CreateAlert(activity, "Popup");
            AndroidHelpers.FromDp(activity, 50);
            AndroidHelpers.FromSp(activity, 15);

            // Fetching every cell up front lets them all be hidden first, so cells that the button
            // list doesn't fill stay hidden, even when the same view was filled earlier with a
            // longer list.
            LinearLayout l_0_row = view.FindViewById<LinearLayout>(CybebexRes.getResId("attrow_0", activity, CybebexRes.ResourceTypes.id));
            LinearLayout l_0_0 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_0_0", activity, CybebexRes.ResourceTypes.id));
            ImageButton b_0_0 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_0_0", activity, CybebexRes.ResourceTypes.id));
            TextView t_0_0 = view.FindViewById<TextView>(CybebexRes.getResId("text_0_0", activity, CybebexRes.ResourceTypes.id));
            LinearLayout l_0_1 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_0_1", activity, CybebexRes.ResourceTypes.id));
            ImageButton b_0_1 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_0_1", activity, CybebexRes.ResourceTypes.id));
            TextView t_0_1 = view.FindViewById<TextView>(CybebexRes.getResId("text_0_1", activity, CybebexRes.ResourceTypes.id));
            LinearLayout l_0_2 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_0_2", activity, CybebexRes.ResourceTypes.id));
            ImageButton b_0_2 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_0_2", activity, CybebexRes.ResourceTypes.id));
            TextView t_0_2 = view.FindViewById<TextView>(CybebexRes.getResId("text_0_2", activity, CybebexRes.ResourceTypes.id));

            LinearLayout l_1_row = view.FindViewById<LinearLayout>(CybebexRes.getResId("attrow_1", activity, CybebexRes.ResourceTypes.id));
            LinearLayout l_1_0 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_1_0", activity, CybebexRes.ResourceTypes.id));
            ImageButton b_1_0 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_1_0", activity, CybebexRes.ResourceTypes.id));
            TextView t_1_0 = view.FindViewById<TextView>(CybebexRes.getResId("text_1_0", activity, CybebexRes.ResourceTypes.id));
            LinearLayout l_1_1 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_1_1", activity, CybebexRes.ResourceTypes.id));
            ImageButton b_1_1 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_1_1", activity, CybebexRes.ResourceTypes.id));
            TextView t_1_1 = view.FindViewById<TextView>(CybebexRes.getResId("text_1_1", activity, CybebexRes.ResourceTypes.id));
            LinearLayout l_1_2 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_1_2", activity, CybebexRes.ResourceTypes.id));
            ImageButton b_1_2 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_1_2", activity, CybebexRes.ResourceTypes.id));
            TextView t_1_2 = view.FindViewById<TextView>(CybebexRes.getResId("text_1_2", activity, CybebexRes.ResourceTypes.id));

            LinearLayout l_2_row = view.FindViewById<LinearLayout>(CybebexRes.getResId("attrow_2", activity, CybebexRes.ResourceTypes.id));
            LinearLayout l_2_0 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_2_0", activity, CybebexRes.ResourceTypes.id));
            ImageButton b_2_0 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_2_0", activity, CybebexRes.ResourceTypes.id));
            TextView t_2_0 = view.FindViewById<TextView>(CybebexRes.getResId("text_2_0", activity, CybebexRes.ResourceTypes.id));
            LinearLayout l_2_1 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_2_1", activity, CybebexRes.ResourceTypes.id));
            ImageButton b_2_1 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_2_1", activity, CybebexRes.ResourceTypes.id));
            TextView t_2_1 = view.FindViewById<TextView>(CybebexRes.getResId("text_2_1", activity, CybebexRes.ResourceTypes.id));
            LinearLayout l_2_2 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_2_2", activity, CybebexRes.ResourceTypes.id));
            ImageButton b_2_2 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_2_2", activity, CybebexRes.ResourceTypes.id));
            TextView t_2_2 = view.FindViewById<TextView>(CybebexRes.getResId("text_2_2", activity, CybebexRes.ResourceTypes.id));

            l_0_row.Visibility = ViewStates.Gone;
            l_1_row.Visibility = ViewStates.Gone;
            l_2_row.Visibility = ViewStates.Gone;

            l_0_0.Visibility = ViewStates.Gone;
            l_0_1.Visibility = ViewStates.Gone;
            l_0_2.Visibility = ViewStates.Gone;

            l_1_0.Visibility = ViewStates.Gone;
            l_1_1.Visibility = ViewStates.Gone;
            l_1_2.Visibility = ViewStates.Gone;

            l_2_0.Visibility = ViewStates.Gone;
            l_2_1.Visibility = ViewStates.Gone;
            l_2_2.Visibility = ViewStates.Gone;

            b_0_0.Visibility = ViewStates.Gone;
            b_0_1.Visibility = ViewStates.Gone;
            b_0_2.Visibility = ViewStates.Gone;

            b_1_0.Visibility = ViewStates.Gone;
            b_1_1.Visibility = ViewStates.Gone;
            b_1_2.Visibility = ViewStates.Gone;

            b_2_0.Visibility = ViewStates.Gone;
            b_2_1.Visibility = ViewStates.Gone;
            b_2_2.Visibility = ViewStates.Gone;

            t_0_0.Visibility = ViewStates.Gone;
            t_0_1.Visibility = ViewStates.Gone;
            t_0_2.Visibility = ViewStates.Gone;

            t_1_0.Visibility = ViewStates.Gone;
            t_1_1.Visibility = ViewStates.Gone;
            t_1_2.Visibility = ViewStates.Gone;

            t_2_0.Visibility = ViewStates.Gone;
            t_2_1.Visibility = ViewStates.Gone;
            t_2_2.Visibility = ViewStates.Gone;

            // The dialog is created before the loop because the PickADocument overload captures
            // the dialog value when its handler is attached; the other handlers read the static
            // field when clicked.
            builder.SetView(view);
            alertdialog = builder.Create();

            // Cells fill row by row, three per row. With five buttons they take (0,0), (0,1),
            // (0,2), (1,0) and (1,1), and row 2 stays hidden.
            int inrow = 0;
            int incol = 0;
            int sumincol = 3;

            IEnumerable<AttachmentButton> enu = AttachmentButtons.GetAttachmentButtons(ConfClass.osid, onlypic);// onlypic if set com take picture popup button
			foreach (AttachmentButton button in enu)
            {
				LinearLayout l_row = view.FindViewById<LinearLayout>(CybebexRes.getResId("attrow_" + inrow, activity, CybebexRes.ResourceTypes.id));
                LinearLayout l_wrapper = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_" + inrow + "_" + incol, activity, CybebexRes.ResourceTypes.id));
                ImageButton b = view.FindViewById<ImageButton>(CybebexRes.getResId("but_" + inrow + "_" + incol, activity, CybebexRes.ResourceTypes.id));
                TextView t = view.FindViewById<TextView>(CybebexRes.getResId("text_" + inrow + "_" + incol, activity, CybebexRes.ResourceTypes.id));               

                // A row is made visible only when it receives a cell, so a row with no buttons
                // stays hidden.
                l_row.Visibility = ViewStates.Visible;
                l_wrapper.Visibility = ViewStates.Visible;
                // The label is textresource passed through translate, and the image is
                // imageresource resolved as a drawable by name.
                t.Text = StringExtensions.translate(button.textresource);
                t.Visibility = ViewStates.Visible;
                b.Visibility = ViewStates.Visible;

                (b as ImageView).SetImageResource(CybebexRes.getResId(button.imageresource, activity, CybebexRes.ResourceTypes.drawable));

				Logging.WriteLogEntry("but_" + inrow + "_" + incol + " :" + button.imageresource);
				Logging.WriteLogEntry("text_" + inrow + "_" + incol + " :" + button.textresource);

                // Declared inside the loop, so each button's handler captures its own copy; each
                // handler sets it again when clicked.
                int attachmenttype = Message.attachmentType_Mystatus;

                switch (button.id)
                {
                    case 1: // take pic
                        b.Click += delegate
                        {
                            // Each handler dismisses the popup before acting, even when the check
                            // below finds no capable app and nothing is launched.
                            alertdialog.Dismiss();
                            if (IsThereAnAppToTakePictures(activity))
                            {
                                CreateDirectoryForPictures();
                                int request = 2;
                                attachmenttype = Message.attachmentType_Pic;
                                if (onlypic)
                                {
                                    request = 5;
                                    attachmenttype = Message.attachmentType_MyPic;
                                }
                                var intent = new Intent(MediaStore.ActionImageCapture);
                                string filename = ConfClass.GetAttachmentFileName(us.userid,attachmenttype)+ ".jpg";
                                _file = new Java.IO.File(_dir, filename);
                                intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(_file));

								int attachsizelimit = (int)ConfClass.GetAttachmentLimit(attachmenttype);
                                intent.PutExtra(Intent.ExtraSizeLimit, attachsizelimit.ToString());
								((Activity)activity).StartActivityForResult(intent, request);
                            }
                        };
                        break;
                    case 2: // take video
                        b.Click += delegate
                        {
                            alertdialog.Dismiss();
                            if (IsThereAnAppToTakePictures(activity))
                            {
                                CreateDirectoryForPictures();
                                var intent = new Intent(MediaStore.ActionVideoCapture);
                                attachmenttype = Message.attachmentType_Video;
                                string filename = ConfClass.GetAttachmentFileName(us.userid,attachmenttype)  + ".jpg";
                                _file = new Java.IO.File(_dir, filename);                                
								
								int attachsizelimit = (int)ConfClass.GetAttachmentLimit(attachmenttype);
                                intent.PutExtra(Intent.ExtraSizeLimit, attachsizelimit.ToString());
								((Activity)activity).StartActivityForResult(intent, IntentRequests.REQUEST_VIDEO_CAPTURE);
                            }
                        };
                        break;
                    case 3: // take sound
                        b.Click += delegate
                        {
                            alertdialog.Dismiss();
                            // The sound button checks for an app that handles the RECORD_SOUND
                            // action, and it does nothing further when none is found.
                            if (IsThereAnAppToRecordAudio(activity))
                            {
                                CreateDirectoryForPictures();
                                var intent = new Intent("android.provider.MediaStore.RECORD_SOUND");
                                attachmenttype = Message.attachmentType_Sound;
                                string filename = ConfClass.GetAttachmentFileName(us.userid,attachmenttype)  + ".mp3";
                                _file = new Java.IO.File(_dir, filename);
                                intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(_file));

								int attachsizelimit = (int)ConfClass.GetAttachmentLimit(attachmenttype);
                                intent.PutExtra(Intent.ExtraSizeLimit, attachsizelimit.ToString());
                                ((Activity)activity).StartActivityForResult(intent, IntentRequests.REQUEST_AUDIO_CAPTURE);                               
                            }
                        };
                        break;
                    case 4: // choose document/file
                        // Picker buttons hand their wiring to the PickADocument overload, which
                        // attaches its own click handler that dismisses the dialog.
                        PickADocument(b, activity, alertdialog, IntentRequests.REQUEST_DOCUMENT_CAPTURE, "*/*");
                        break;
                    case 5: // location
                        b.Click += delegate
                        {
                            alertdialog.Dismiss();
                            GetMyLocation(activity, us.userid, us.MainUserId);
                        };
                        break;
                    case 8: // choose image
                        int request_choose_pic = IntentRequests.REQUEST_PIC_CHOOSE;
                        if (onlypic)
                        {
                            request_choose_pic = IntentRequests.REQUEST_MYPIC_CHOOSE;
                        }
                        PickADocument(b, activity, alertdialog, request_choose_pic, "image/*");
                        break;
                    case 7: // choose video
                        PickADocument(b, activity, alertdialog, IntentRequests.REQUEST_VIDEO_CHOOSE, "video/*");
                        break;
                    case 9: // choose audio
                        PickADocument(b, activity, alertdialog, IntentRequests.REQUEST_AUDIO_CHOOSE, "audio/*");
                        break;
                    case 10: // delete pic
                        b.Click += delegate
                        {
                            alertdialog.Dismiss();
                            ConfClass.DeleteUserPic(
                            new StatusDataHandler.StatusCommandDone(
                                        (userstatus) =>
                                        {
                                            if (!userstatus.response.Equals("OK"))
                                            {
                                                MRunOnUiThread.Run((Activity)activity, () =>
                                                {
                                                    MessageBox.Show(activity, userstatus.response);
                                                }, "DeleteUserPic", true);
                                            }
                                        }));                            
                        };
                        break;
                    case 11: // share contact
                        b.Click += delegate
                        {
                            alertdialog.Dismiss();
                            AndroidHelpers.SendContactInfo(StatusDataHandler.myuserstatus, activity);
                        };
                        break;


                    case 6: // capture my pic
                    default:
                        break;
                }
                // After each button the column advances and wraps to the next row at sumincol. A
                // button whose id has no action, such as 6, still takes a cell.
                incol++;
                if(incol >= sumincol)
                {
                    incol = 0;
                    inrow++;
                }
            }

            // Shown only after every handler is attached.
            alertdialog.Show();
        }

        /// <summary>
        /// Returns true when at least one activity matches the image-capture intent under
        /// MatchDefaultOnly, that is, an activity that can be started from an implicit intent; a
        /// null list counts as none.
        /// </summary>
        public static bool IsThereAnAppToTakePictures(Context context)
        {
            var intent = new Intent(MediaStore.ActionImageCapture);
            IList<ResolveInfo> availableActivities = context.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        /// <summary>
        /// Same check for the phone call action.
        /// </summary>
        public static bool IsThereAnAppToDial(Context context)
        {
            var intent = new Intent(Intent.ActionCall);
            IList<ResolveInfo> availableActivities = context.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        /// <summary>
        /// Same check for the sound recorder action that the popup's sound button uses.
        /// </summary>
        static bool IsThereAnAppToRecordAudio(Context context)
        {
            var intent = new Intent("android.provider.MediaStore.RECORD_SOUND");
            IList<ResolveInfo> availableActivities = context.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        /// <summary>
        /// Points _dir at a fixed subfolder of the shared public Pictures directory, creates it and
        /// its parents when missing, and records its absolute path. Every capture launcher calls
        /// this before building _file from _dir.
        /// </summary>
        public static void CreateDirectoryForPictures()
        {
            _dir = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "nextG");
            if (!_dir.Exists())
            {
                _dir.Mkdirs();
            }
            attachmentDirectory = _dir.AbsolutePath;
        }
    }
}
