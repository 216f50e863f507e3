/*
 * Builds the list of attachment actions offered for a given osid. Each entry pairs an action id
 * from the constants below with an image resource name and a text resource name. Osids 5, 7, 8 and
 * 9 share one layout, and 4 and 6 share another. Both layouts start with the two photo entries,
 * then add either media and position entries or, when onlyphoto is set, reset-picture and
 * share-contact entries. Any other osid yields an empty list.
 */
using System.Collections.Generic;

namespace Cybebex
{
    /// <summary>
    /// Plain holder for one attachment action. id is one of the AttachmentButtons constants, and
    /// both strings are resource names, not display text.
    /// </summary>
    public class AttachmentButton
    {
        public string imageresource;
        public string textresource;
        public int id;
        public AttachmentButton(int _id, string _imageresource, string _textresource)
        {
            id = _id;
            imageresource = _imageresource;
            textresource = _textresource;
        }
    }
    public static class AttachmentButtons
    {
        /// <summary>
        /// Distinct action ids stored in AttachmentButton.id, so entries that share an image
        /// resource, such as takephoto and choosephoto, can still be told apart.
        /// </summary>
        public const int takephoto = 1;
        public const int takevideo = 2;
        public const int recordsound = 3;
        public const int choosefile = 4;
        public const int sendposition = 5;
        public const int sendcontact = 6;
        public const int choosevideo = 7;
        public const int choosephoto = 8;
        public const int chooseaudio = 9;
        public const int deleteuserpic = 10;
        public const int sendcontactinfo = 11;

        /// <summary>
        /// Returns a new list on each call, in a fixed order. Example: osid 5 without onlyphoto
        /// gives seven entries (take photo, choose photo, take video, choose video, record sound,
        /// choose audio, send position). Osid 4 gives the same minus choose audio, so six. Either
        /// group with onlyphoto gives four.
        /// </summary>
        public static List<AttachmentButton> GetAttachmentButtons(int osid, bool onlyphoto = false)
        {
            List<AttachmentButton> list = new List<AttachmentButton>();
            
            switch (osid)
            {
                case 5:
                case 7:
                case 8:
                case 9:
                    list.Add(new AttachmentButton(takephoto, "takeaphoto", "gentakephoto"));
                    list.Add(new AttachmentButton(choosephoto, "takeaphoto", "genchoosephoto"));

                    // onlyphoto replaces the media and position entries rather than adding to
                    // them, so the two photo entries are always present for a matched osid.
                    if (!onlyphoto)
                    {
                        list.Add(new AttachmentButton(takevideo, "recordvideo", "gentakevideo"));
                        list.Add(new AttachmentButton(choosevideo, "recordvideo", "genchoosevideo"));
                        list.Add(new AttachmentButton(recordsound, "recordaudio", "genrecordsound"));
                        list.Add(new AttachmentButton(chooseaudio, "recordaudio", "genchooseaudio"));
                        list.Add(new AttachmentButton(sendposition, "position", "gensendposition"));
                    }
                    else
                    {
                        list.Add(new AttachmentButton(deleteuserpic, "user", "resetuserpic"));
                        list.Add(new AttachmentButton(sendcontactinfo, "shareContact", "sharemycontactinfo"));
                    }
                    break;
                // Same as the group above, except that no choose-audio entry is added.
                case 4:
                case 6:
                    list.Add(new AttachmentButton(takephoto, "takeaphoto", "gentakephoto"));
                    list.Add(new AttachmentButton(choosephoto, "takeaphoto", "genchoosephoto"));

                    if (!onlyphoto)
                    {
                        list.Add(new AttachmentButton(takevideo, "recordvideo", "gentakevideo"));
                        list.Add(new AttachmentButton(choosevideo, "recordvideo", "genchoosevideo"));
                        list.Add(new AttachmentButton(recordsound, "recordaudio", "genrecordsound"));
                        list.Add(new AttachmentButton(sendposition, "position", "gensendposition"));
                    }
                    else
                    {
                        list.Add(new AttachmentButton(deleteuserpic, "user", "resetuserpic"));
                        list.Add(new AttachmentButton(sendcontactinfo, "shareContact", "sharemycontactinfo"));
                    }
            
                    break;
            }
            // An unmatched osid returns an empty list, never null.
            return list;
        }
    }
}
