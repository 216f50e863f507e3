/*
 * Shares the current message store and conversations as static state, and resolves where an
 * attachment for a message would be stored.
 */
using static TeltaLix.MobComm;
using System.IO;
using Android.Provider;
using TeltaLix;

namespace Cybebex
{
    public static class CurrentMessages
    {
        public static string path;

        public static MessageCollection cre
        {
            get;
            set;
        }

        public static ConversationCollection convs
        {
            get;
            set;
        }

        /// <summary>
        /// With attachmentid 0, localid 42 and attachmentext ".jpg", the file is "42.jpg" in the
        /// attachment directory. That path is returned only if it exists, otherwise an empty
        /// string, and it is also left in the static path field.
        /// </summary>
        public static string CheckAttachmentPath(MobComm.Message mess)
        {
            string result = string.Empty;

            int id = mess.attachmentid;
            if (id == 0)
            {
                id = mess.localid;
            }

            path = Path.Combine(AttachmentHelper.attachmentDirectory, id + mess.attachmentext);
            if (AppSettings.AttachmentExists(path))
            {
                result = path;
            }
            return result;
        }
    }
}
