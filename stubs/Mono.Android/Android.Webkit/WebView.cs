// Stand-in for the Android platform (Mono.Android): WebView keeps its settings and clients; loading pages comes with the report job.
using System;
using Android.Content;
using Android.Views;

namespace Android.Webkit
{
    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
    }

    public class WebChromeClient : Java.Lang.Object
    {
    }

    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();
        internal WebViewClient Client;
        internal WebChromeClient ChromeClient;

        public void SetWebViewClient(WebViewClient client)
        {
            Client = client;
        }

        public void SetWebChromeClient(WebChromeClient client)
        {
            ChromeClient = client;
        }

        public void ClearCache(bool includeDiskFiles)
        {
        }

        public void LoadUrl(string url) => throw new NotImplementedException();

        public void EvaluateJavascript(string script, IValueCallback resultCallback) => throw new NotImplementedException();
    }
}
