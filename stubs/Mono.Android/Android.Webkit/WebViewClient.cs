// Stand-in for Android's android.webkit.WebViewClient, WebChromeClient, JsResult, ConsoleMessage and ClientError: the callbacks a WebView makes; the defaults do nothing.
using Android.Graphics;
using Android.Runtime;

namespace Android.Webkit
{
	public enum ClientError { Unknown = -1, HostLookup = -2, Connect = -6, Timeout = -8 }

	[Register ("android/webkit/WebViewClient", DoNotGenerateAcw = true)]
	public partial class WebViewClient : Java.Lang.Object
	{
		public WebViewClient () { }

		public virtual bool ShouldOverrideUrlLoading (WebView view, string url) => false;
		public virtual void OnPageStarted (WebView view, string url, Bitmap favicon) { }
		public virtual void OnPageFinished (WebView view, string url) { }
		public virtual void OnReceivedError (WebView view, ClientError errorCode, string description, string failingUrl) { }
	}

	[Register ("android/webkit/WebChromeClient", DoNotGenerateAcw = true)]
	public partial class WebChromeClient : Java.Lang.Object
	{
		public WebChromeClient () { }

		public virtual void OnProgressChanged (WebView view, int newProgress) { }
		public virtual bool OnJsAlert (WebView view, string url, string message, JsResult result) => false;
		public virtual bool OnJsBeforeUnload (WebView view, string url, string message, JsResult result) => false;
		public virtual bool OnConsoleMessage (ConsoleMessage consoleMessage) => false;
	}

	[Register ("android/webkit/JsResult", DoNotGenerateAcw = true)]
	public partial class JsResult : Java.Lang.Object
	{
		internal JsResult () { }
	}

	[Register ("android/webkit/ConsoleMessage", DoNotGenerateAcw = true)]
	public partial class ConsoleMessage : Java.Lang.Object
	{
		readonly string message;

		internal ConsoleMessage (string message) { this.message = message; }

		public string Message () => message;
	}
}
