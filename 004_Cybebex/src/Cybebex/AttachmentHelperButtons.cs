/*
 * Builds the action buttons shown for one chat message, each with an id, image and text resource
 * names, an alpha, and enabled and visible flags. For osids 4 to 9 it reads the message's
 * attachment type, sender and pin state, plus ConfClass lookups, to decide which buttons appear
 * and whether they are active. Mail, user info, open-external and pin buttons are always added;
 * play/stop and delete depend on the message. Other osids get an empty list, and the message is
 * not read.
 */
using System.Collections.Generic;
using static TeltaLix.MobComm;

namespace Cybebex
{
    /// <summary>
    /// alpha is the drawing opacity; this file uses only 1.0 and 0.25.
    /// </summary>
    public class AttachmentHelperButton
    {
        public string imageresource;
        public string textresource;
        public float alpha;
        public bool enabled;
        public bool visible;
        public int id;
        public AttachmentHelperButton(int _id, string _imageresource, string _textresource, float _alpha, bool _enabled, bool _visible = true)
        {
            id = _id;
            imageresource = _imageresource;
            textresource = _textresource;
            alpha = _alpha;
            enabled = _enabled;
            visible = _visible;
        }
    }
    public static partial class AttachmentHelperButtons
    {
        /// <summary>
        /// Distinct ids stored in AttachmentHelperButton.id; pin is used for both the pin and the
        /// unpin variant, which differ by text resource and enabled flag.
        /// </summary>
        public const int sendbymail = 1;
        public const int pin = 2;
        public const int deletemess = 3;
        public const int playstopbut = 4;
        public const int openexternal = 5;
        public const int userinfo = 6;

        /// <summary>
        /// Opacity for active buttons, and for the dimmed pin button of an unpinned message.
        /// </summary>
        static float alphafull = 1.0f;
        static float alphanotfull = 0.25f;


        /// <summary>
        /// Static, so it holds the IsAttachment result of the latest call and is overwritten by
        /// every call for osids 4 to 9.
        /// </summary>
        static bool attachment = false;

        /// <summary>
        /// mess must be non-null for osids 4 to 9. Example: an audio message sent by the current
        /// user, pinned, with an attachment, gives six buttons: mail, user info, open external,
        /// play/stop, delete and unpin.
        /// </summary>
        public static List<AttachmentHelperButton> GetAttachmentHelperButtons(int osid, Message mess)
        {
            List<AttachmentHelperButton> list = new List<AttachmentHelperButton>();

            switch (osid)
            {
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    list.Add(new AttachmentHelperButton(sendbymail, "email_to_another_contact", "gensendbyemail", alphafull, true, true));
                    // The user info button has no image, and its text is the sender's name from
                    // the message rather than a resource key.
                    list.Add(new AttachmentHelperButton(userinfo, "", mess.chnamefrom, alphafull, true, true));

                    attachment = ConfClass.IsAttachment(mess);
                    // Without an attachment this button is both disabled and hidden.
                    list.Add(new AttachmentHelperButton(openexternal, "minimera24", "genopenexternal", alphafull, attachment, attachment));
                    if (mess.attachmenttype == AttachmentTypes.AUDIO || mess.attachmenttype == AttachmentTypes.VIDEO || mess.attachmenttype == AttachmentTypes.VOICEMAIL)
                    {
                        string imageresourcename = "play";
                        if (mess.attachmenttype == AttachmentTypes.AUDIO || mess.attachmenttype == AttachmentTypes.VOICEMAIL)
                        {
                            imageresourcename = "play";
                        }
                        // Always visible for these types, but enabled only when the message has an
                        // attachment.
                        list.Add(new AttachmentHelperButton(playstopbut, imageresourcename, "genplaystop", alphafull, attachment, true));
                    }
                    // Delete is offered only for messages whose sender id equals
                    // ConfClass.myuserid.
                    if (mess.chuseridfrom.Equals(ConfClass.myuserid))
                    {
                        list.Add(new AttachmentHelperButton(deletemess, "delete", "gendelete", alphafull, true, true));
                    }
                    if (ConfClass.isPinnedMessage(mess.chdbid))
                    {
                        list.Add(new AttachmentHelperButton(pin, "pin", "genunpin", alphafull, true, true));
                    }
                    else
                    {
                        // An unpinned message gets a dimmed pin button (alpha 0.25); its enabled
                        // value false tells PopupView that the message is not pinned yet.
                        list.Add(new AttachmentHelperButton(pin, "pin", "genpin", alphanotfull, false, true));
                    }

                    break;
            }
            return list;
        }
    }
}
