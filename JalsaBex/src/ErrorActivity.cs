/*
 * Shows the exception stored in DataManager.Error in a single text view, with its message, its
 * stack trace and every collected log entry. Other screens set that error and then start this
 * activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MiteBex;
using JalsaBex.AppCode;

namespace JalsaBex
{
    [Activity(Label = "ErrorActivity")]
    public class ErrorActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Error);
        }
        protected override void OnResume()
        {
            base.OnResume();
            TextView txt = FindViewById<TextView>(Resource.Id.txtError);
            if (txt != null)
            {
                if (DataManager.Error != null)
                {
                    // The text is rebuilt each time the screen resumes, so a newly stored error
                    // replaces the old one. Log lines follow a blank line, one entry per line.
                    txt.Text = DataManager.Error.Message + "\r\n" + DataManager.Error.StackTrace + "\r\n\r\n";
                    foreach (string item in DataManager.LogEntries)
                    {
                        txt.Text = txt.Text + item + "\r\n";
                    }
                }
                else
                {
                    txt.Text = "Ukendt fejl";
                }
            }
        }
    }
}
