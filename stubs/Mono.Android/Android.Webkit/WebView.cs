// Stand-in for the Android platform (Mono.Android): WebView fetches a page over HTTP and keeps its text for the screen; settings and clients are kept; there is no script engine (scripts are only recorded).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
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
        private static readonly HttpClient Http = new HttpClient();

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        // The loaded page's text (tags stripped).
        internal string Url;
        internal string PageText;

        // The plain clients the app sets are kept; they change nothing.
        internal WebViewClient WebViewClient;
        internal WebChromeClient WebChromeClient;
        internal readonly List<string> Scripts = new List<string>();

        public void SetWebViewClient(WebViewClient client)
        {
            WebViewClient = client;
        }

        public void SetWebChromeClient(WebChromeClient client)
        {
            WebChromeClient = client;
        }

        public void ClearCache(bool includeDiskFiles)
        {
        }

        // Loads in the background; the page shows once it has come, whatever its status; a network failure shows its error instead.
        public void LoadUrl(string url)
        {
            Url = url;
            PageText = null;
            Task.Run(async () =>
            {
                string text;
                try
                {
                    using (var response = await Http.GetAsync(url))
                        text = Text(await response.Content.ReadAsStringAsync());
                }
                catch (Exception e)
                {
                    text = "Websiden er ikke tilgængelig\n" + e.Message;
                }
                Context.Main.Post(() =>
                {
                    if (Url == url)
                        PageText = text;
                });
            });
        }

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            Scripts.Add(script);
            Context.Main.Post(() => resultCallback?.OnReceiveValue(null));
        }

        private static string Text(string html)
        {
            html = Regex.Replace(html, @"<(head|script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<(br|/p|/h\d|/div|/li|/tr|/title)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            html = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", ""));
            return Regex.Replace(html, @"[ \t]*\n\s*", "\n").Trim();
        }
    }
}
