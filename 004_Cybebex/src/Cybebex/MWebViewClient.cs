/*
 * Hooks a WebView's chrome events: JavaScript beforeunload and alert dialogs and console messages
 * are written to the log, then handed on to the default handling. Page progress is also watched,
 * so that the caller's onPageLoaded callback receives the view's current URL once loading reaches
 * 100.
 */
using Android.Webkit;
using Android.Graphics;

namespace Cybebex
{
    public class MWebViewClient : WebChromeClient
    {
        public delegate void PageLoaded(string currenturl);
        public delegate bool LoadUrl();

        /// <summary>
        /// Optional; when it is null, progress changes are only logged. Assign it before the
        /// WebView starts loading, or the first completion is missed.
        /// </summary>
        public PageLoaded onPageLoaded;
        public PageLoaded onLoadUrl;

        public MWebViewClient() : base()
        {
        }

        public override bool OnJsBeforeUnload(WebView view, string url, string message, JsResult result)
        {
            Logging.WriteLogEntry("MWebViewClient OnJsBeforeUnload url: " + url + " message: " + message);
            return base.OnJsBeforeUnload(view, url, message, result);
        }

        public override bool OnJsAlert(WebView view, string url, string message, JsResult result)
        {
            Logging.WriteLogEntry("MWebViewClient OnJsAlert url: " + url + " message: " + message);
            return base.OnJsAlert(view, url, message, result);
        }

        public override bool OnConsoleMessage(ConsoleMessage consoleMessage)
        {
            Logging.WriteLogEntry("MWebViewClient OnConsoleMessage " + consoleMessage.Message());
            return base.OnConsoleMessage(consoleMessage);
        }

        public override void OnProgressChanged(WebView view, int newProgress)
        {
            Logging.WriteLogEntry("MWebViewClient OnProgressChanged");
            base.OnProgressChanged(view, newProgress);
            // This fires on every progress report equal to 100, not once per page, so a handler
            // can be called again for the same URL. The base call runs first.
            if (onPageLoaded != null && newProgress == 100)
            {
                onPageLoaded(view.Url);
            }
        }
    }
}
