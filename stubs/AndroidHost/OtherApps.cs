// The start: the other apps on the phone that answer the app's intents.
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Widget;

namespace AndroidHost
{
    // The dialer shows the number it was asked to dial; back returns to the app.
    public class Dialer : Activity
    {
        protected internal override void OnCreate(Bundle savedInstanceState)
        {
            SetContentView(new TextView(this) { Text = Intent.Data?.ToString() });
        }
    }

    // The camera takes the picture the host was given (camera FILE): it writes it to the file the app named in ExtraOutput and returns Ok; with no picture it is cancelled.
    public class Camera : Activity
    {
        internal static string Picture;

        protected internal override void OnCreate(Bundle savedInstanceState)
        {
            var output = Intent.GetParcelableExtra(MediaStore.ExtraOutput)?.ToString();
            if (Picture != null && File.Exists(Picture) && output != null)
            {
                File.Copy(Picture, new System.Uri(output).LocalPath, true);
                SetResult(Result.Ok);
            }
            Finish();
        }
    }

    // The package installer shows the package file it was asked to install and its size; back returns to the app.
    public class PackageInstaller : Activity
    {
        protected internal override void OnCreate(Bundle savedInstanceState)
        {
            var file = new FileInfo(new System.Uri(Intent.Data.ToString()).LocalPath);
            SetContentView(new TextView(this) { Text = file.FullName + "\n" + (file.Exists ? file.Length + " bytes" : "ingen fil") });
        }
    }

    // The system's Bluetooth request: it turns Bluetooth on and returns Ok.
    public class BluetoothSwitch : Activity
    {
        protected internal override void OnCreate(Bundle savedInstanceState)
        {
            SetResult(Android.Bluetooth.BluetoothAdapter.DefaultAdapter.Enable() ? Result.Ok : Result.Canceled);
            Finish();
        }
    }
}
