using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using Cybebex;
using TeltaLix;

namespace GartaTec
{
    /// <summary>
    /// All state is static, so only one download runs at a time. Each DownloadData call replaces
    /// the stored callbacks and the web client.
    /// </summary>
    public class DownLoad
     {
        public static string folderPath;
        public static LoggingCallbackDelegate _Logging;
        public static ProgressCallbackDelegate _Progress;
        public static ZipDownloadedCallbackDelegate _ZipDownloaded;
        public static DemoDownloadedCallbackDelegate _DemoDownloaded;
        public static DownloadErrorCallbackDelegate _DownloadError;

        public static MWebClient webClient;
        public static String _url;
        /// <summary>
        /// Counts retry signals. Once it reaches maxretries, a missing result is reported as final
        /// instead of retryable.
        /// </summary>
        public static int retries = 0;
        public static int maxretries = 5;
        /// <summary>
        /// Only the first completion handler to run processes a result. DownloadData clears this
        /// just before each request.
        /// </summary>
        public static bool downloaded = false;

        public delegate void LoggingCallbackDelegate(string logtext);
        public delegate void ProgressCallbackDelegate(string splashtext, float progress);

        public delegate void ZipDownloadedCallbackDelegate(string folder, string filename);
        public delegate void DemoDownloadedCallbackDelegate(string[] downloaditems);
        public delegate void DownloadErrorCallbackDelegate(string errortext, Boolean retry, string url);

        public delegate TeltaLix.MVersionInfo ConnectionGetVersionsDelegate();
        public static ConnectionGetVersionsDelegate connectionVersionCallback;


        // Process notifications from the Download Manager
        public static void DownloadProgressChange(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs 0 to 100 and is scaled to 0 to 1, e.g. 45 gives 0.45.
            if(_Progress!=null)
                _Progress.Invoke("Downloading", (float)e.ProgressPercentage / 100);
        }

        private static Stream CopyAndClose(Stream inputStream)
        {
            const int readSize = 256;
            byte[] buffer = new byte[readSize];
            MemoryStream ms = new MemoryStream();

            int count = inputStream.Read(buffer, 0, readSize);
            while (count > 0)
            {
                ms.Write(buffer, 0, count);
                count = inputStream.Read(buffer, 0, readSize);
            }
            ms.Position = 0;
            inputStream.Close();
            return ms;
        }

        /// <summary>
        /// OpenReadCompleted handler. It buffers the whole response, then classifies it by its
        /// first two characters.
        /// </summary>
        public static void DownloadDataCompletedWin(object sender, OpenReadCompletedEventArgs e)
        {
            Logging.WriteLogEntry("DownloadDataCompletedWin", Logging.Level.PROD);
            if (!downloaded)
            {
                downloaded = true;
                _Progress.Invoke("Configuration downloaded", 100);      //record progress

                //check for errors
                if (!InitialCheck(e.Error == null && !e.Cancelled ? e.Result : null, e.Error)) return;

                //copy from the stream to a memstream 
                System.IO.MemoryStream resbytes = new System.IO.MemoryStream();
                e.Result.CopyTo(resbytes);
                resbytes.Position = 0;

                var reader = new System.IO.StreamReader(resbytes);
                Char[] firstdata = new char[4096];
                // If the data is shorter than 4096 chars, the rest stays '\0'. One-char data
                // therefore gives '\0' as the second character and never counts as a zip.
                reader.ReadBlock(firstdata, 0, 4096);
                String sfirstdata = new string(firstdata);

                if (sfirstdata == null)
                {//ERR should be at least P for a zipfile
                    _DownloadError.Invoke("Problems downloading configuration No data", false, _url);
                    return;
                }

                // The reader has already consumed and buffered from the stream, so rewind before
                // handing over the full data.
                resbytes.Position = 0;
                HandleDownloadDataCompleted2(sfirstdata[0], sfirstdata[1], resbytes, e.Error);
            }
        }

        /// <summary>
        /// Returns false when there is no result. While retries is below maxretries (5), the
        /// failure is signalled as retryable. After that it is reported as final, with the
        /// exception message appended when present.
        /// </summary>
        private static Boolean InitialCheck(Object Result, Exception Error)
        {
            Logging.WriteLogEntry("Download.InitialCheck", Logging.Level.PROD);
            if (Result == null)     //if no data return nil, happens if no connection
            {
               if ((retries < maxretries))
                {
                    _Progress.Invoke("Error, try again", 0);
                    _DownloadError.Invoke("Error, try again", true, _url);
                    retries++;
                }
                else
                {
                    String errortext = "Problems downloading configuration No data";
                    if (Error != null && Error.Message != null)
                    {
                        errortext = errortext + "\n" + Error.Message;
                    }
                    _Progress.Invoke(errortext, 100);      //record progress
                    _DownloadError.Invoke(errortext, false, _url);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Dispatch on the leading characters. "PK" (zip signature) is saved as config.zip. '*' or
        /// '#' is a demo list split into lines. Anything else, '!' included, goes to the error
        /// callback as text with an empty url.
        /// </summary>
        private static void HandleDownloadDataCompleted2(char res0, char res1, System.IO.MemoryStream s, Exception Error)
        {
            Logging.WriteLogEntry("HandleDownloadDataCompleted2", Logging.Level.PROD);

            //if we do not dispose off the webClient at the download we can not read the stream
            if (webClient != null)
            {
                webClient.Dispose();
            }


            String SendResult = null;
            //if the data is a zip, read and send to ClientHandler
            if ('P' == res0 && 'K' == res1)
            {
                try
                {
                    // Waits up to 10 s for the storage event and continues even on timeout. Reset
                    // holds other users off while the old file is removed, and Set releases them.
                    AppSettings.isostorage_mre.WaitOne(10000);
                    AppSettings.isostorage_mre.Reset();
                    if (AppSettings.isoStorage.FileExists(@"config.zip"))
                        AppSettings.isoStorage.DeleteFile(@"config.zip");
                    AppSettings.isostorage_mre.Set();
                }
                catch (Exception e)
                {
                    Logging.WriteLogEntry(e, "HandleDownloadDataCompleted2 DeleteConfig", Logging.Level.PROD);
                }

                Logging.WriteLogEntry("HandleDownloadDataCompleted2 Writes the stream  to zipfile");

                // FileMode.Create truncates any existing config.zip.
                MIsolatedStorageFileStream isfs = new MIsolatedStorageFileStream(@"config.zip", FileMode.Create, AppSettings.isoStorage);
                s.CopyTo(isfs);
                s.Close();
                s.Dispose();
                isfs.Close();
                isfs.Dispose();

                Logging.WriteLogEntry("HandleDownloadDataCompleted2 Call Zipdownloaded");
                // Invoked only after both streams are closed, so the receiver sees the complete
                // file.
                _ZipDownloaded.Invoke(folderPath, @"config.zip");

            }
            else
            {
                //copy the stream to a string
                s.Position = 0;
                StreamReader sr = new StreamReader(s);
                SendResult = sr.ReadToEnd();
                s.Close();
                s.Dispose();
                sr.Close();
                sr.Dispose();

                ///Hidden configuration, return the data
                if (res0 == '*' || res0 == '#')
                {
                    if (SendResult == null)
                    {
                        _DownloadError.Invoke("Problems downloading configuration No data", false, _url);
                        return;
                    }
                    // Splitting on CR and LF with empties removed means CRLF endings and blank
                    // lines produce no empty items.
                    string[] result = SendResult.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    _DemoDownloaded.Invoke(result);
                }
                else
                {
                    if (res0 == '!')//Error from Make
                    {
                        if (SendResult == null)
                        {
                            _DownloadError.Invoke("Problems downloading configuration No data", false, _url);
                            return;
                        }
                        // Server-side error text is passed through verbatim, with retry false.
                        _DownloadError.Invoke(SendResult, false,"");
                        return;
                    }


                    if (SendResult == null)
                    {
                        _DownloadError.Invoke("Problems downloading configuration No data", false, _url);
                        return;
                    }
                    _DownloadError.Invoke(SendResult, false,"");
                }
            }
        }

        /// <summary>
        /// Handles the result of the data async download
        /// </summary>

        private static void HandleDownloadDataCompleted(Byte[] Result, Exception Error)
        {
            Logging.WriteLogEntry("Download.HandleDownloadDataCompleted", Logging.Level.PROD);

            if (!downloaded)
            {
                downloaded = true;
                _Progress.Invoke("Configuration downloaded", 100);      //record progress

                //check for errors
                if (InitialCheck(Result, Error) == false) return;

                // Needs at least two bytes. A shorter result throws here, and
                // DownloadDataCompleted reports the exception through the error callback. The
                // MemoryStream wraps the same array read-only.
                HandleDownloadDataCompleted2(Convert.ToChar(Result[0]), Convert.ToChar(Result[1]), new System.IO.MemoryStream(Result,false), Error);
                Result = null;
            }
        }

        public static void DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            Logging.WriteLogEntry("Download.DownloadDataCompleted", Logging.Level.PROD);
            try
            {
                // e.Result is only read when there is no error and no cancellation, because
                // reading it otherwise throws.
                if(!downloaded)
                   HandleDownloadDataCompleted(e.Error == null && !e.Cancelled ? e.Result : null, e.Error);
            }
            catch (Exception ex)
            {
                if (_DownloadError != null)
                    _DownloadError.Invoke("Unable to download configuration\n" + ex.Message, false,"");
            }
        }

        /// <summary>
        /// Stores the callbacks, replaces the previous client and starts an async byte download.
        /// Results arrive through DownloadDataCompleted.
        /// </summary>
        public static void DownloadData(String url, string folderPath, LoggingCallbackDelegate Logging, ProgressCallbackDelegate Progress, ZipDownloadedCallbackDelegate ZipDownloaded, DemoDownloadedCallbackDelegate DemoDownloaded, DownloadErrorCallbackDelegate DownloadError)
        {
            _Logging = Logging;
            _Progress = Progress;
            _ZipDownloaded = ZipDownloaded;
            _DemoDownloaded = DemoDownloaded;
            _DownloadError = DownloadError;
            _url = url;
            try
            {
                Cybebex.Logging.WriteLogEntry("Download.DownloadData", Cybebex.Logging.Level.PROD);
                if (webClient != null)
                {
                    webClient.Dispose();
                }

                webClient = new MWebClient();
                Progress.Invoke("Initiating", 0);
                // Removing before adding keeps each handler attached at most once.
                webClient.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(DownloadProgressChange);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressChange);
                webClient.DownloadDataCompleted -= new DownloadDataCompletedEventHandler(DownloadDataCompleted);
                webClient.DownloadDataCompleted += new DownloadDataCompletedEventHandler(DownloadDataCompleted);
                webClient.OpenReadCompleted -= new OpenReadCompletedEventHandler(DownloadDataCompletedWin);
                webClient.OpenReadCompleted += new OpenReadCompletedEventHandler(DownloadDataCompletedWin);
                // A malformed url throws here and is reported by the general catch.
                Uri address = new Uri(url);
                
                // Cleared just before starting, so the completion handlers process this download.
                downloaded=false;
                webClient.DownloadDataAsync(address);
            }
            catch (WebException e)
            {
                DownloadError.Invoke("\t\tUnable to download configuration\n" + e.Message, false,"");
            }
            catch (Exception e)
            {
                Cybebex.Logging.WriteLogEntry(e,"DownloadData", Cybebex.Logging.Level.PROD);
                DownloadError.Invoke("Unable to download configuration\n" + e.Message, false,"");
            }
        }

        /// <summary>
        /// Builds the demo request (demoreq=1, action=e) from the chosen item's PbxID, PrgTyp and
        /// CtID. osversion is sent as both osversion and nativeversion.
        /// </summary>
        public static string GetDownloadDemoUrl(DemoDownLoadData demodata, int osversion, string imei, 
            string dmanufacturer, string dmodel,
            int clientprogversion, int oslevel,
            int width, int height,
            int scale, int appid)
        {
            string pgmname = GetDownloadPgm(osversion);

            string url = "http://make.example/" + pgmname +
                   "?newreg=1&demoreq=1&action=e&imei=" + imei +
                    "&progversion=" + clientprogversion +
                    "&menuelever=" + ConfClass.MENUELEMENTVERSION +
                   "&dmanufacturer=" + dmanufacturer +
                   "&dmodel=" + dmodel +
                   "&osversion=" + osversion +        //same as osversion as I will not to change early
                   "&pbxid=" + demodata.PbxID+
                   "&prgtyp=" + demodata.PrgTyp +
                   "&nativeversion=" + osversion +
                   "&ctid=" + demodata.CtID +
                   "&oslevel=" + oslevel +
                   "&clientosversion=" + clientprogversion +
                   "&swidth=" + width +
                   "&sheight=" + height +
                   "&sscale=" + scale +
                   "&appid=" + appid +
                   "&shc=1"  +
                   "&runtime=" + ConfClass.runtimeenv;

            Logging.WriteLogEntry("Demodownload URL: " + url);
 


            return url;
        }


        /// <summary>
        /// Maps the platform code to its server script. 8 and 9 share the generic script. Any other
        /// value gives an empty name, leaving no script in the path.
        /// </summary>
        public static string GetDownloadPgm(int osversion)
        {
            string pgmname = "";
            switch (osversion)
            {
                case 4: pgmname = "cybebexgetiPhone.php"; break;
                case 5: pgmname = "cybebexgetAndroidconf.php"; break;
                case 6: pgmname = "cybebexgetWM7conf.php"; break;
                case 7: pgmname = "cybebexgetBlackberry10.php"; break;
                case 9: pgmname = "cybebexgetconfgen.php"; break;
                case 8: pgmname = "cybebexgetconfgen.php"; break;
            }
            return pgmname;
        }

        /// <summary>
        /// Builds the normal configuration request (action=d). Bundle and system versions default
        /// to "?" when not supplied.
        /// </summary>
        public static string GetDownloadURL(int osversion, string imei, 
            string dmanufacturer, string dmodel,
            int clientprogversion, int clientosversion, int oslevel,
	        int width, int height, int scale, int appid,int webcontent = 0,
            string bundleversion1 = "?", string bundleversion2 = "?", string sysversion = "?")
        {
            string pgmname = GetDownloadPgm(osversion);

            clientprogversion = ConfClass.CLIENTPROGVERSION;
            string url = "http://make.example/" + pgmname +
                   "?imei=" + imei +
                    "&progversion=" + clientprogversion +
                    "&menuelever=" + ConfClass.MENUELEMENTVERSION +
                   "&dmanufacturer=" + dmanufacturer +
                   "&dmodel=" + dmodel +
                   "&action=d" +           //Accept, download
                   "&Osversion=" + osversion +        //same as osversion as I will not to change early
                   "&newreg=1" +
                   "&clientosversion=" + clientosversion +
                   "&nativeversion=" + osversion +
                   "&oslevel=" + oslevel +
                   "&swidth=" + width +
                   "&sheight=" + height +
                   "&sscale=" + scale +
                   "&appid=" + appid +
                   "&shc=1" +
                   "&runtime=" + ConfClass.runtimeenv +

                   "&webcontent=" + webcontent +
                   "&bundleversion1=" + bundleversion1 +
                   "&bundleversion2=" + bundleversion2 +
                   "&ossysversion=" + sysversion +
                   "&orgimei=" + ConfClass.IMEIOrg +
                   "&AppId=" + CybebexAppInfo.AppId;

            Logging.WriteLogEntry("Download URL: " + url);
 


            return url;
        }
    }
}
