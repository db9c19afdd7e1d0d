/*
 * Downloads the APK for the version in DataManager.SystemInformation, saves it under a version
 * folder on external storage and hands it to the package installer. The download button streams
 * the response through a handler that reports progress to the bar. The cancel button cancels the
 * token, sets IgnoreAppVersion and closes the screen. Both lambdas share resp, so cancel can
 * dispose a body still being read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using ModernHttpClient;

namespace JalsaBex
{
    [Activity(Label = "UpdateAppActivity")]
    public class UpdateAppActivity : Activity
    {
        /// <summary>
        /// Replaced on each download click; cancel uses whichever source was created last.
        /// </summary>
        CancellationTokenSource currentToken;
        ProgressBar progress;
            
        /// <summary>
        /// Updates the bar through RunOnUiThread, so the handler may call this from any thread.
        /// Progress is scaled to 0–10000 for finer steps: 2,500,000 of 10,000,000 bytes gives 0.25
        /// and a value of 2500. Nothing changes when the expected length is unknown.
        /// </summary>
        void HandleDownloadProgress (long bytes, long totalBytes, long totalBytesExpected)
        {
            this.RunOnUiThread (() => {
                if (totalBytesExpected <= 0)
                    return;

                progress.Max = 10000;
                float fraction = (float)totalBytes / (float)totalBytesExpected;
                int newProgress = Convert.ToInt32(fraction * 10000);
                progress.Progress = newProgress;
            });
        }

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);

            SetContentView(Resource.Layout.UpdateApp);

            var downloadButton = FindViewById<Button> (Resource.Id.btnDownload);
            var cancelButton = FindViewById<Button>(Resource.Id.btnCancel);

            var result = FindViewById<TextView>(Resource.Id.result);
            progress = FindViewById<ProgressBar>(Resource.Id.progressBar1);
            HttpResponseMessage resp = null;

            cancelButton.Click += (o, e) => 
            {
                if (currentToken != null)
                {
                    currentToken.Cancel();
                    if (resp != null)
                        resp.Content.Dispose();
                }

                // Set whether or not a download was in progress.
                AppCode.DataManager.IgnoreAppVersion = true;

                Finish();
            };

            downloadButton.Click += async (o, e) => {
                var handler = new NativeMessageHandler ();

                // A new client and token source are made per click; the using declaration disposes
                // the client when the handler ends.
                using var client = new HttpClient (handler);
                currentToken = new CancellationTokenSource ();

                var stopwatch = new System.Diagnostics.Stopwatch ();

                client.DefaultRequestHeaders.UserAgent.Add (new ProductInfoHeaderValue ("ModernHttpClient", "1.0"));

                // Disable caching, just for giggles.
                handler.DisableCaching = true;

                stopwatch.Start ();

                try 
                {
                    // The base address comes from the QUAVIZA_UPDATE_URL environment variable when
                    // set, otherwise from the built-in default. The app version and the APK file
                    // name are appended to it.
                    var url = (System.Environment.GetEnvironmentVariable("QUAVIZA_UPDATE_URL") ?? "https://app.updates.example/install/") + AppCode.DataManager.SystemInformation.AppVersion + "/Quaviza.Workshop.apk";
                    var req = new HttpRequestMessage (HttpMethod.Get, url);

                    // Register for progress notifications
                    handler.RegisterForProgress (req, HandleDownloadProgress);

                    // ResponseHeadersRead returns once the headers arrive, so the body is then
                    // read as a stream that the token or cancel can interrupt.
                    // EnsureSuccessStatusCode turns any non-2xx status into an exception, which is
                    // shown in the result view.
                    resp = await client.SendAsync (req, HttpCompletionOption.ResponseHeadersRead, currentToken.Token);
                    resp.EnsureSuccessStatusCode();

                    foreach (var headerPair in resp.Headers)
                        Console.WriteLine ("{0}: {1}", headerPair.Key, string.Join (",", headerPair.Value));

                    var contentStream = await resp.Content.ReadAsStreamAsync();

                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The whole APK is held in memory before anything is written to disk.
                        await contentStream.CopyToAsync(ms, 4096, currentToken.Token);

                        // Download done
                        byte[] bytes = ms.ToArray();

                        // Write der file downloaded to
                        var path = Android.OS.Environment.ExternalStorageDirectory + "/Quaviza/" + AppCode.DataManager.SystemInformation.AppVersion;
                        string filename = "Quaviza.Workshop.apk";
                        string filePath = System.IO.Path.Combine(path, filename);

                        // Deleting the version folder first removes any earlier files for the same
                        // version.
                        if (System.IO.Directory.Exists(path))
                            System.IO.Directory.Delete(path, true);
                           
                        // Create folder for apk
                        System.IO.Directory.CreateDirectory(path);
                        // Write apk
                        System.IO.File.WriteAllBytes(filePath, bytes);

                        //After write here we guaranteed that the file exist in the folder, so we can call the Package Installer
                        var intent = new Intent(Intent.ActionView)
                          .SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(filePath)), "application/vnd.android.package-archive");
                        // NewTask lets the installer start as its own task.
                        intent.AddFlags(ActivityFlags.NewTask);
                    
                        StartActivity(intent);
                    }
                } 
                catch (Exception ex) 
                {
                    result.Text = ex.ToString ();
                }
                finally 
                {
                    // Runs on success, failure and cancellation, and appends the elapsed time to
                    // whatever the result view already holds.
                    stopwatch.Stop ();
                    resp?.Dispose();

                    result.Text += string.Format ("\n\nTook {0} milliseconds", stopwatch.ElapsedMilliseconds);
                }
            };

            // On API 23 and later, requests the missing storage and install permissions with the
            // same request code 10.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                var permissionList = new List<string>();
                if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != Android.Content.PM.Permission.Granted) { permissionList.Add(Android.Manifest.Permission.ReadExternalStorage); }
                if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted) { permissionList.Add(Android.Manifest.Permission.WriteExternalStorage); }
                if (CheckSelfPermission(Android.Manifest.Permission.InstallPackages) != Android.Content.PM.Permission.Granted) { permissionList.Add(Android.Manifest.Permission.InstallPackages); }

                if (permissionList.Count > 0)
                {
                    RequestPermissions(permissionList.ToArray(), 10);
                }
            }
        }
    }
}
