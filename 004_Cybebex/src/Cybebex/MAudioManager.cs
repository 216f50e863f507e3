/*
 * Static audio helpers. inSession and Url read the shared user status, and Url builds the live
 * playlist address for the first session of the Plissomatic type. GetAudioFilePath keeps
 * downloaded audio in the personal folder.
 */
using System;
using Android.Runtime;
using Android.Webkit;
using Android.Media;
using System.Net;
using System.IO;

namespace Cybebex
{
    public static class MAudioManager
    {
        public static bool _inSession;
        public static string _Url;
        public static string _Channel;

        public static bool inSession
        {
            get
            {
                if (GartaTec.StatusDataHandler.myuserstatus != null && GartaTec.StatusDataHandler.myuserstatus.Sessions != null && GartaTec.StatusDataHandler.myuserstatus.Sessions.InAnySession())
                    return true;
                return false;
            }
        }
        public static string Url
        {
            get
            {
                if (GartaTec.StatusDataHandler.myuserstatus != null && GartaTec.StatusDataHandler.myuserstatus.Sessions != null)
                {
                    TeltaLix.MobComm.MSession asession = GartaTec.StatusDataHandler.myuserstatus.Sessions.GetFirstSessionOfType(TeltaLix.MobComm.SessionTypes.Plissomatic);
                    if (asession != null)
                        return "http://" + ConfClass.txtRemoteHost + ":" + ConfClass.GetCTPort() + "/LivePlayList/" + asession.SessionName + "/" + GartaTec.StatusDataHandler.myuserstatus.MainUserId;
                    return string.Empty;
                }
                return string.Empty;
            }
        }

        public static string Channel
        {
            get
            {
                return _Channel;
            }
            set
            {
                _Channel = value;
            }
        }


        /// <summary>
        /// Cached by file name only: an existing file is returned without any download, so two URLs
        /// with the same name share one file. DownloadFile blocks, and its exceptions reach the
        /// caller.
        /// </summary>
        public static string GetAudioFilePath(string url)
        {
            string downloadsDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string fileName = Path.GetFileName(url);

            string localFilename = Path.Combine(downloadsDir, fileName);

            if (System.IO.File.Exists(localFilename))
                return localFilename;

            using (var webClient = new WebClient())
            {
                webClient.DownloadFile(url, localFilename);
            }
            return localFilename;

        }
    }
}
