// Stand-in for Android's android.webkit.WebView and WebSettings: a renderer that keeps what it was asked to load (URL, POST data, HTML, shown on the screen) and reports the load to its clients; it fetches and draws nothing.
using System;
using System.Text;
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android.Webkit
{
	[Register ("android/webkit/WebView", DoNotGenerateAcw = true)]
	public partial class WebView : AbsoluteLayout
	{
		WebViewClient client;
		WebChromeClient chrome;

		public WebView (Context context) : base (context) { }

		protected WebView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public WebSettings Settings { get; } = new WebSettings ();
		public string Url { get; private set; }

		/// <summary>The body of the last POST (PostUrl), null for other loads.</summary>
		internal byte[] PostData { get; private set; }

		/// <summary>The HTML given to LoadDataWithBaseURL, null for other loads.</summary>
		internal string Data { get; private set; }

		public void SetWebViewClient (WebViewClient client) => this.client = client;
		public void SetWebChromeClient (WebChromeClient client) => chrome = client;

		public void LoadUrl (string url) => Load (url, null, null);
		public void PostUrl (string url, byte[] postData) => Load (url, postData, null);
		public void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Load (baseUrl ?? "about:blank", null, data);

		void Load (string url, byte[] postData, string data)
		{
			Url = url; PostData = postData; Data = data;
			Android.OS.Looper.PostToMain (() => {
				client?.OnPageStarted (this, url, null);
				chrome?.OnProgressChanged (this, 100);
				client?.OnPageFinished (this, url);
			});
		}

		/// <summary>The user follows a link in the page (the host's tap on a link): the client may take it over.</summary>
		internal void Navigate (string url)
		{
			if (client == null || !client.ShouldOverrideUrlLoading (this, url))
				LoadUrl (url);
		}

		internal override void DescribeState (StringBuilder into) => into.Append (" url:").Append (Url).Append (PostData != null ? " (POST " + Encoding.UTF8.GetString (PostData) + ")" : "")
			.Append (Data != null ? " html:" + Data.Replace ("\n", " ") : "");
	}

	[Register ("android/webkit/WebSettings", DoNotGenerateAcw = true)]
	public partial class WebSettings : Java.Lang.Object
	{
		internal WebSettings () { }

		public bool JavaScriptEnabled { get; set; }
		public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
		public bool AllowFileAccessFromFileURLs { get; set; }
		public bool AllowUniversalAccessFromFileURLs { get; set; }
		public bool DatabaseEnabled { get; set; }
		public bool DomStorageEnabled { get; set; }
	}
}
