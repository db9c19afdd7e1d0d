// The start: the other apps on the phone that answer the app's intents.
using Android.App;
using Android.Content;
using Android.OS;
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
}
