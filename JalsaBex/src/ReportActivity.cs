/*
 * Shows a server report in a WebView. OnCreate turns on JavaScript and clears the cache. OnResume
 * loads the report for DataManager.ReportId, passing the employee's username and password as
 * escaped query parameters, or closes when no id is set. Going back calls the page's end function
 * and resets the id to 0.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using JalsaBex.AppCode;

namespace JalsaBex
{
    [Activity(Label = "ReportActivity")]
    public class ReportActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Report);

            this.InitToolbar();

            WebView webView = FindViewById<WebView>(Resource.Id.webViewReport);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            webView.ClearCache(true);

            webView.SetWebViewClient(new WebViewClient());
            webView.SetWebChromeClient(new WebChromeClient());
        }

        protected override void OnResume()
        {
            base.OnResume();
            // A ReportId of 0 or less means no report is selected, so the screen closes at once.
            if (DataManager.ReportId > 0)
            {
                WebView webView = FindViewById<WebView>(Resource.Id.webViewReport);
                webView.LoadUrl(string.Format("{0}?usr={1}&psw={2}&rid={3}", reportBaseUrl, Uri.EscapeDataString(DataManager.Employee.Username), Uri.EscapeDataString(DataManager.Employee.Password), DataManager.ReportId));
            }
            else
            {
                Finish();
            }
        }
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            WebView webView = FindViewById<WebView>(Resource.Id.webViewReport);
            // The script's result is ignored, because ScriptCallBack has an empty handler.
            webView.EvaluateJavascript("javascript:Quaviza.Report.End();", new ScriptCallBack());
            DataManager.ReportId = 0;
        }
        /// <summary>
        /// The base address can be overridden by the QUAVIZA_REPORT_URL environment variable.
        /// </summary>
        private static string reportBaseUrl = System.Environment.GetEnvironmentVariable("QUAVIZA_REPORT_URL") ?? "https://www.reports.example/Admin/Account/ReportLogin";
    }
    public class ScriptCallBack : Java.Lang.Object, IValueCallback
    {
        public void OnReceiveValue(Java.Lang.Object value)
        {
        }
    }
}
