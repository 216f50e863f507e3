/*
 * Hooks a WebView's navigation events: page start, page finish and load errors are logged. Each
 * link navigation is routed through an optional onLoadUrl callback, which decides whether this
 * client takes over the load. The callback can be passed to the constructor or assigned to the
 * field later, before navigation happens.
 */
using Android.Webkit;
using Android.Graphics;

namespace Cybebex
{
    public class MWebViewClient2 : WebViewClient
    {
        public delegate void PageLoaded();
        public delegate bool LoadUrl(string url);

        public PageLoaded onPageLoaded;
        public LoadUrl onLoadUrl;

        public MWebViewClient2()  : base()
        {
        }

        /// <summary>
        /// Sets only the navigation callback; onPageLoaded stays null.
        /// </summary>
        public MWebViewClient2(LoadUrl _onLoadUrl)
        {
            onLoadUrl = _onLoadUrl;
        }

        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            Logging.WriteLogEntry("MWebViewClient2 OnPageStarted url: " + url);
            base.OnPageStarted(view, url, favicon);
        }

        public override void OnPageFinished(WebView view, string url)
        {
            Logging.WriteLogEntry("MWebViewClient2 OnPageFinished url: " + url);
            base.OnPageFinished(view, url);
        }
        public override void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
        {
            Logging.WriteLogEntry("MWebViewClient2 OnReceivedError url: " + errorCode.ToString() + " " + description + " "  + failingUrl);
            base.OnReceivedError(view, errorCode, description, failingUrl);
        }

        /// <summary>
        /// Returning true tells the WebView that the navigation was handled here; returning false
        /// lets the WebView load the URL itself.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            Logging.WriteLogEntry("MWebViewClient2 ShouldOverrideUrlLoading url: " + url);
            // A null callback and a false answer both fall through to false. For example, if the
            // callback returns true for a link, the same view is told to load that URL, and true
            // is returned.
            if (onLoadUrl != null && onLoadUrl(url))
            {
                view.LoadUrl(url);
                return true;
            }
            return false;
        }
    }
}
