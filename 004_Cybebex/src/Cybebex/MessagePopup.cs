/*
 * Builds and shows an action dialog for a single chat message, with pin or unpin, attachment view
 * or text copy, resend for failed messages, email, map and dial entries for the sender. Two
 * AddItem overloads place buttons into a popup layout and keep their position in static counters:
 * the first fills nine fixed slots by itemcount, the second fills a grid by row and column.
 * ShowMessagePopup resets itemcount, adds items in a fixed order and only then creates the dialog.
 * Its click lambdas capture the alertdialog variable, which is assigned just before Show. Pin
 * changes go through PinMessage and are announced to listeners through needtoreloadmessages.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using static TeltaLix.MobComm;
using Android.Content.PM;
using GartaTec;
using Android.Graphics;


namespace Cybebex
{
    class MessagePopup
    {
        /// <summary>
        /// Next slot number, 1 to 9, for the slot-based AddItem; ShowMessagePopup sets it back to 1
        /// for each popup.
        /// </summary>
        public static int itemcount = 1;
        /// <summary>
        /// Grid position for the layout-based AddItem; these advance across calls and nothing in
        /// this class resets them.
        /// </summary>
        public static int row = 0;
        public static int column = 0;
        /// <summary>
        /// Number of columns per grid row before the layout-based AddItem moves to the next row.
        /// </summary>
        public static int maxcolumn = 3;
        public static int maxrow = 3;

        /// <summary>
        /// Shared error text passed by reference to PinMessage and AppSettings.GetAttachmentUrl.
        /// </summary>
        public static string errmsg = "";

        /// <summary>
        /// Raised after a successful pin change with the changed message, its list index and
        /// updatelistview set to true.
        /// </summary>
        public delegate void ReloadMessages(Message orgmess, int index,bool updatelistview=false);
        public static event ReloadMessages needtoreloadmessages;

        /// <summary>
        /// Fills the slot given by itemcount with an icon, label, click handler and optional dial
        /// tag, then advances itemcount. Values above 9 match no case, so the item is dropped but
        /// the counter still grows.
        /// </summary>
        public static void AddItem(View view, EventHandler click, string text, int iconresource,ColleguePopup.DialTag tag=null)
        {
            ImageButton button = null;
            TextView textview = null;

            switch (itemcount)
            {
                case 1:
                    button = (ImageButton)view.FindViewById(ColleguePopup.res_image1);
                    textview = (TextView)view.FindViewById(ColleguePopup.res_text1);
                    break;
                case 2:
                    button = (ImageButton)view.FindViewById(ColleguePopup.res_image2);
                    textview = (TextView)view.FindViewById(ColleguePopup.res_text2);
                    break;
                case 3:
                    button = (ImageButton)view.FindViewById(ColleguePopup.res_image3);
                    textview = (TextView)view.FindViewById(ColleguePopup.res_text3);
                    break;
                case 4:
                    button = (ImageButton)view.FindViewById(ColleguePopup.res_image4);
                    textview = (TextView)view.FindViewById(ColleguePopup.res_text4);
                    break;
                case 5:
                    button = (ImageButton)view.FindViewById(ColleguePopup.res_image5);
                    textview = (TextView)view.FindViewById(ColleguePopup.res_text5);
                    break;
                case 6:
                    button = (ImageButton)view.FindViewById(ColleguePopup.res_image6);
                    textview = (TextView)view.FindViewById(ColleguePopup.res_text6);
                    break;
                case 7:
                    button = (ImageButton)view.FindViewById(ColleguePopup.res_image7);
                    textview = (TextView)view.FindViewById(ColleguePopup.res_text7);
                    break;
                case 8:
                    button = (ImageButton)view.FindViewById(ColleguePopup.res_image8);
                    textview = (TextView)view.FindViewById(ColleguePopup.res_text8);
                    break;
                case 9:
                    button = (ImageButton)view.FindViewById(ColleguePopup.res_image9);
                    textview = (TextView)view.FindViewById(ColleguePopup.res_text9);
                    break;
            }


            // Button and text are each checked for null, so a slot missing one of them still shows
            // the other and still advances the counter.
            if (button != null)
            {
                button.Visibility = ViewStates.Visible;
                // Handlers are added with +=, so each slot expects a freshly inflated view;
                // reusing one would stack handlers on the same button.
                button.Click += click;
                button.SetImageResource(iconresource);
                button.SetBackgroundResource(ColleguePopup.res_row_selectorc_trans);
                if (tag != null)
                {
                    // The tag carries the number to dial; the dial click handlers read it back
                    // from the sender button.
                    button.Tag = tag;
                }
            }

            if (textview != null)
            {
                textview.Text = text;
                textview.Visibility = ViewStates.Visible;
            }
            itemcount++;
        }


        // new element in the next column, starts a new row when the row is full
        public static void AddItem(View view, EventHandler click, string text, int iconresource, Context context,Java.Lang.Object tag=null,int imagepadding=0)
        {
            // Resource ids are built from the current position: row 1, column 2 looks up attrow_1,
            // wrapper_1_2, but_1_2 and text_1_2. The row and wrapper layouts must exist, since
            // they are used without a null check.
            var lay = (LinearLayout)view.FindViewById(CybebexRes.getResId("attrow_" + row, context, CybebexRes.ResourceTypes.id));
            var lay2 = (LinearLayout)view.FindViewById(CybebexRes.getResId("wrapper_" + row + "_" + column, context, CybebexRes.ResourceTypes.id));
            var button = (ImageButton)view.FindViewById(CybebexRes.getResId("but_" + row + "_" + column, context, CybebexRes.ResourceTypes.id));
            var textview = (TextView)view.FindViewById(CybebexRes.getResId("text_" + row + "_" + column, context, CybebexRes.ResourceTypes.id));

            lay.Visibility = ViewStates.Visible;
            lay2.Visibility = ViewStates.Visible;
            
            
            if (button != null)
            {
                button.Visibility = ViewStates.Visible;
                button.Click += click;
                button.SetImageResource(iconresource);
                button.SetBackgroundResource(ColleguePopup.res_row_selectorc_trans);
                if (tag != null)
                {
                    button.Tag = tag;
                }

                // A padding of 0 leaves the button's own layout padding untouched.
                if (imagepadding != 0)
                {
                    button.SetPadding(imagepadding, imagepadding, imagepadding, imagepadding);
                }
            }

            if (textview != null)
            {
                textview.Text = text;
                textview.Visibility = ViewStates.Visible;
            }

            // With maxcolumn 3, four calls starting at row 0, column 0 fill (0,0), (0,1), (0,2)
            // and (1,0), leaving the next position at row 1, column 1.
            column++;
            if (column >= maxcolumn)
            {
                column = 0;
                row++;
            }
            
        }


      


        /// <summary>
        /// Builds the popup for message from the ColleguePopup.colleguepopup layout and shows it at
        /// once; index is only passed on to the reload event.
        /// </summary>
        public static void ShowMessagePopup(Context context, Message message, int index)
        {
            string muttertitle = "";
            UserStatus us = null;

            // A message counts as the current user's own when its sender id equals either that
            // user's id or main user id.
            if (message.chuseridfrom.Equals((GartaTec.StatusDataHandler.myuserstatus.userid)) ||
                message.chuseridfrom.Equals((GartaTec.StatusDataHandler.myuserstatus.MainUserId)))
            {
                us = GartaTec.StatusDataHandler.myuserstatus;
                muttertitle = "My Message";
            }
            else
            {
                // Colleague lookup; when it returns null, the title stays generic and every
                // sender-based entry below is skipped.
                us = GartaTec.StatusDataHandler.colleguesstatus.GetStatusByUserid(message.chuseridfrom,true,true);

                if (us != null)
                {
                    if (string.IsNullOrWhiteSpace(us.Name))
                    {
                        // Writes the main user id into the returned status object itself, so the
                        // substituted name stays on that object after the popup closes.
                        us.Name = us.MainUserId;
                    }
                    muttertitle="Message from "+ us.Name;
                }
                else
                {
                    muttertitle = "Message";
                }
            }
                
          

            // Reset so the first entry lands in slot 1 of the fresh view.
            itemcount = 1;
            // Assigned only after all entries are added; the click lambdas read it when a button
            // is pressed, by which time Show has run.
            AlertDialog alertdialog = null;
            AlertDialog.Builder builder = LayoutHelper.CreateAlert(context, "Popup");
            View view = LayoutInflater.FromContext(context).Inflate(ColleguePopup.colleguepopup, null);


            builder.SetTitle(muttertitle);


            // A message whose send failed gets only the resend entry from this part; every other
            // message gets pin and attachment or copy entries.
            if (message.diststatus != MessageDistStatus.FailedSend) 
            {
                // The current pin state comes from ConfClass by database id, not from
                // message.pinned.
                if (!ConfClass.isPinnedMessage(message.chdbid))
                {
                    // pin message
                    EventHandler click = (sender, e) =>
                    {
                            // Pins with flag 1; on success the local message is updated and
                            // listeners reload it. The dialog closes whether or not pinning
                            // worked.
                            if (PinMessage(message, 1, index, ref errmsg))
                            {
                                message.pinned = 1;
                                if (needtoreloadmessages != null)
                                {
                                    needtoreloadmessages(message, index, true);
                                }
                            }
                        alertdialog.Dismiss();
                    };
                    MessagePopup.AddItem(view, click, "Pin message", ColleguePopup.pin);
                }
                else
                {
                    EventHandler click = (sender, e) =>
                    {
                            // Unpin follows the pin path with flag 0 and the same reload and
                            // dismiss steps.
                            if (PinMessage(message, 0, index, ref errmsg))
                            {
                                message.pinned = 0;
                                if (needtoreloadmessages != null)
                                {
                                    needtoreloadmessages(message, index, true);
                                }
                            }
                        alertdialog.Dismiss();
                    };
                    MessagePopup.AddItem(view, click, "UnPin message", ColleguePopup.pin);
                }

                // show attachment
                if (message.attachmentid > 0)
                {
                    // An attachmentid above zero shows this entry and zero shows the copy entry
                    // instead, so a message gets at most one of the two.
                    EventHandler clickshow = (sender, e) =>
                    {
                        AttachmentHelper.ShowAttachment(context, message);
                        alertdialog.Dismiss();
                    };
                    var res = 0;
                    // The icon depends on the attachment type; a type not listed leaves res at 0.
                    switch (message.attachmenttype)
                    {
                        case AttachmentTypes.FILE:
                            res = CybebexRes.getResId("folderattachment", context, CybebexRes.ResourceTypes.drawable);
                            break;
                        case AttachmentTypes.PICTURE:
                            res = CybebexRes.getResId("takeaphoto", context, CybebexRes.ResourceTypes.drawable);
                            break;
                        case AttachmentTypes.AUDIO:
                            res = CybebexRes.getResId("recordaudio", context, CybebexRes.ResourceTypes.drawable);
                            break;
                        case AttachmentTypes.VIDEO:
                            res = CybebexRes.getResId("recordvideo", context, CybebexRes.ResourceTypes.drawable);
                            break;
                    }

                    MessagePopup.AddItem(view, clickshow, "View attachment", res);
                }

                // copy to clipboard
                if (message.attachmentid == 0)
                {
                    EventHandler clickcopy = (sender, e) =>
                    {
                        // The clipboard receives the text after StringExtensions.ToHex, not chText
                        // as stored.
                        var data = message.chText;
                        var hextext = StringExtensions.ToHex(data);

                        var clipboard = (ClipboardManager)context.GetSystemService(Context.ClipboardService);
                        var clip = ClipData.NewPlainText("label", hextext);
                        clipboard.PrimaryClip=clip;
                        alertdialog.Dismiss();
                    };
                    MessagePopup.AddItem(view, clickcopy, "Copy to memory", ColleguePopup.info);
                }
            }
            else
            {
                // re-send
                string err = string.Empty;
                // The resend entry appears only when ConfClass.MessageStateError reports an error
                // state for the message.
                if (ConfClass.MessageStateError(message,ref err))
                {
                    if (message.diststatus == MessageDistStatus.FailedSend)
                    {
                        EventHandler click = (sender, e) =>
                        {
                            // Text messages are sent again from chText passed through
                            // StringExtensions.FromHex, to the same recipient and group, with the
                            // message object passed along.
                            if (message.attachmentid == 0)
                            {
                                string errmsg = string.Empty;
                                ConfClass.SendMessage(StringExtensions.FromHex(message.chText), message.chuserid, message.groupid, message, ref errmsg);
                            }
                            else
                            {
                                byte[] sendmessage = null;

                                // Attachment messages are re-sent from the local file after the
                                // path is refreshed; if the file is missing, nothing is sent,
                                // though the dialog still closes.
                                message.localfilepath = CurrentMessages.CheckAttachmentPath(message);

                                if (MFile.Exists(message.localfilepath))
                                {
                                    sendmessage = MFile.ReadAllBytes(message.localfilepath);
                                }
                                if (sendmessage != null)
                                {
                                    AttachmentHelper.SendAttachment(sendmessage, message.attachmenttype, System.IO.Path.GetFileName(message.localfilepath), message.chuserid, message.chuserid, message.chText,message.orientation);
                                }
                            }

                            alertdialog.Dismiss();
                        };
                        MessagePopup.AddItem(view, click, "Try to send again", ColleguePopup.info);
                    }
                }
            }

            // users main email
            if (us != null && us.email != null && !us.email.Trim().Equals(""))
            {
                {
                    // Uses ActionSendto with a mailto address and attaches the message's local
                    // file when a path is set; the dialog is dismissed before the chooser opens.
                    EventHandler click = (sender, e) =>
                    {
                        alertdialog.Dismiss();
                        
                        Intent email = new Intent(Intent.ActionSendto,Android.Net.Uri.FromParts("mailto",us.email,null));
                        if (!string.IsNullOrWhiteSpace(message.localfilepath))
                        {
                            var uri = Android.Net.Uri.FromFile(new Java.IO.File(message.localfilepath));
                            email.PutExtra(Intent.ExtraStream, uri);
                        }
                        context.StartActivity(Intent.CreateChooser(email, "Send email..."));
                    };
                    MessagePopup.AddItem(view, click, "Email", ColleguePopup.email);
                }
            }


            // location
            double gpslat=0;
            double gpslong=0;
            if (us != null && GartaTec.MapHelper.ValidLocation(us,ref gpslat,ref gpslong))
            {

                 {
                    EventHandler click = (sender, e) =>
                    {
                        MessageBox.Show(context, "Show on map");
                    };
                    MessagePopup.AddItem(view, click, "Show on Map", ColleguePopup.position);
                }
            }


            
            // phonenumb_Work

            if (us != null && us.phonenumb_Work != null && !us.phonenumb_Work.Trim().Equals(""))
            {
                 {
                    // Each dial entry stores its number in a DialTag on its button, so every
                    // handler has the same shape; the cast assumes the sender is that ImageButton.
                    EventHandler click = (sender, e) =>
                    {
                       
                        ColleguePopup.Dial(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                    };
                    MessagePopup.AddItem(view, click, "Dial Work", ColleguePopup.call, new ColleguePopup.DialTag(us, us.phonenumb_Work));
                }

                // desktphone
                if (ConfClass.ctisip)
                {
                    // Desk phone variants are added only when ctisip is set and
                    // ConfClass.HasDesktopPhone reports a desk phone.
                    if (ConfClass.HasDesktopPhone(null))
                    {
                        EventHandler click = (sender, e) =>
                        {
                            ColleguePopup.DialFromDeskPhone(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                        };
                        MessagePopup.AddItem(view, click, "Dial Work from deskphone", ColleguePopup.deskphoneincomingcallsource, new ColleguePopup.DialTag(us, us.phonenumb_Work));
                    }
                }
            }


            // The same pair of entries repeats for the home number, MobileNumber,
            // phonenumb_Mobile, Extension2 and Extension, each only when its field is non-blank.
            if (us != null && us.phonenumb_Home != null && !us.phonenumb_Home.Trim().Equals(""))
            {
                {
                    EventHandler click = (sender, e) =>
                    {
                        ColleguePopup.Dial(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                    };
                    MessagePopup.AddItem(view, click, "Dial Home", ColleguePopup.call, new ColleguePopup.DialTag(us, us.phonenumb_Home));
                }

                // desktop phone
                if (ConfClass.ctisip)
                {
                    if (ConfClass.HasDesktopPhone(null))
                    {
                        EventHandler click = (sender, e) =>
                        {
                            ColleguePopup.DialFromDeskPhone(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                        };
                        MessagePopup.AddItem(view, click, "Dial Home from deskphone", ColleguePopup.deskphoneincomingcallsource,
                        new ColleguePopup.DialTag(us, us.phonenumb_Home));
                    }
                }
            }


            if (us != null && us.MobileNumber != null && !us.MobileNumber.Trim().Equals(""))
            {
                {
                    EventHandler click = (sender, e) =>
                    {
                        ColleguePopup.Dial(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                    };
                    MessagePopup.AddItem(view, click, "Dial Mobile", ColleguePopup.call, new ColleguePopup.DialTag(us, us.MobileNumber));

                    
                }

                // desktop phone
                if (ConfClass.ctisip)
                {
                    if (ConfClass.HasDesktopPhone(null))
                    {
                        EventHandler click = (sender, e) =>
                        {
                            ColleguePopup.DialFromDeskPhone(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                        };
                        MessagePopup.AddItem(view, click, "Dial Mobile from deskphone", ColleguePopup.deskphoneincomingcallsource, new ColleguePopup.DialTag(us, us.MobileNumber));
                    }
                }
            }

            if (us != null && us.phonenumb_Mobile != null && !us.phonenumb_Mobile.Trim().Equals(""))
            {
                 {
                    EventHandler click = (sender, e) =>
                    {
                        ColleguePopup.Dial(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                    };
                    MessagePopup.AddItem(view, click, "Dial Mobile 2", ColleguePopup.call, new ColleguePopup.DialTag(us, us.phonenumb_Mobile));

                 }

                // desktop phone
                if (ConfClass.ctisip)
                {
                    if (ConfClass.HasDesktopPhone(null))
                    {
                        EventHandler click = (sender, e) =>
                        {
                            ColleguePopup.DialFromDeskPhone(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                        };
                        MessagePopup.AddItem(view, click, "Dial Mobile 2 from deskphone", ColleguePopup.deskphoneincomingcallsource, new ColleguePopup.DialTag(us, us.phonenumb_Mobile));
                    }
                }
            }


            // The slot-based AddItem has nine slots, so when many entries apply, those added last
            // in this order, such as the extensions, are the ones not shown.
            if (us != null && us.Extension2 != null && !us.Extension2.Trim().Equals(""))
            {
                 {
                    EventHandler click = (sender, e) =>
                    {
                        ColleguePopup.Dial(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                    };
                    MessagePopup.AddItem(view, click, "Dial Mobile Extension", ColleguePopup.call, new ColleguePopup.DialTag(us, us.Extension2));
                 }
                // desktop phone
                if (ConfClass.ctisip)
                {
                    if (ConfClass.HasDesktopPhone(null))
                    {
                        EventHandler click = (sender, e) =>
                        {
                            ColleguePopup.DialFromDeskPhone(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                        };
                        MessagePopup.AddItem(view, click, "Dial Mobile Extension from deskphone", ColleguePopup.deskphoneincomingcallsource, new ColleguePopup.DialTag(us, us.Extension2));
                    }
                }

            }


            if (us != null && us.Extension != null && !us.Extension.Trim().Equals(""))
            {
                 {
                    EventHandler click = (sender, e) =>
                    {
                        ColleguePopup.Dial(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                    };
                    MessagePopup.AddItem(view, click, "Dial Extension", ColleguePopup.call, new ColleguePopup.DialTag(us, us.Extension));
                 }
                // desktop phone
                if (ConfClass.ctisip)
                {
                    if (ConfClass.HasDesktopPhone(null))
                    {
                        EventHandler click = (sender, e) =>
                        {
                            ColleguePopup.DialFromDeskPhone(alertdialog, (ColleguePopup.DialTag)((ImageButton)sender).Tag, context);
                        };
                        MessagePopup.AddItem(view, click, "Dial Extension from deskphone", ColleguePopup.deskphoneincomingcallsource, new ColleguePopup.DialTag(us, us.Extension));
                    }
                }
            }

            // The view is attached only after every AddItem call, so all visible slots are set
            // before the dialog is built.
            builder.SetView(view);

            alertdialog = builder.Create();
            alertdialog.Show();
        }

        /// <summary>
        /// Opens an email chooser addressed to us.email and attaches the path resolved by
        /// AppSettings.GetAttachmentUrl when the message has a local path; it always returns true.
        /// </summary>
        public static bool SendEmail(Message message, UserStatus us, Context context)
        {
            Intent email = new Intent(Intent.ActionSendto, Android.Net.Uri.FromParts("mailto", us.email, null));
            if (!string.IsNullOrWhiteSpace(message.localfilepath))
            {
                var uri = Android.Net.Uri.FromFile(new Java.IO.File(AppSettings.GetAttachmentUrl(message.localfilepath,ref errmsg)));
                email.PutExtra(Intent.ExtraStream, uri);
            }
            context.StartActivity(Intent.CreateChooser(email, "Send email..."));  

            return true;
        }

        /// <summary>
        /// Deletes the message by database id; on failure the error text is shown as a toast on the
        /// UI thread and false is returned.
        /// </summary>
        public static bool Delete(Message message, int index, Context context)
        {
            string errmsg = "";
            if (!ConfClass.DeleteMessage(message.chdbid,ref errmsg))
            {

                ((Activity)context).RunOnUiThread(() =>
                    {
                        MessageBox.Toasta(context, errmsg);
                    });
                return false;
            }
            return true;
        }


        /// <summary>
        /// Sends the pin flag, 1 to pin or 0 to unpin, for the message's database id. In demo mode
        /// it returns false without sending, so the popup's callers leave message.pinned unchanged.
        /// </summary>
        public static bool PinMessage(Message message, int pin,int index,ref string errmsg)
        {
            if (ConfClass.IsDemoMessage())
                return false;

            return ConfClass.PinUnPinMessage(message.chdbid, pin, "");
        }
        }
}
