/*
 * Shared base for activities: it shows a toast for each alarm raised by the app-wide AlarmManager
 * and offers a logout handler and toolbar setup. It also has a static helper that sizes a ListView
 * to fit its rows. InitToolbar looks up the toolbar's views in the current layout, so it must run
 * after SetContentView.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Android.Text;
using System.Threading.Tasks;
using MiteBex;
using MiteBex.Model;
using Android.Preferences;
using Android.Content;
using Android.Content.PM;
using JalsaBex.AppCode;
using Android.Graphics;
using Newtonsoft.Json;
using Android.Net;

namespace JalsaBex
{
    [Activity(Label = "BaseActivity")]
    public class BaseActivity : Activity
    {
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Every activity derived from this one subscribes to the shared alarm in OnCreate and
            // unsubscribes in OnDestroy.
            AppCode.AlarmManager.Instance.Alarm += Instance_Alarm;
        }

        protected override void OnDestroy()
        {
            AppCode.AlarmManager.Instance.Alarm -= Instance_Alarm;
            base.OnDestroy();
        }

        private void Instance_Alarm(object sender, AlarmEventArgs e)
        {
            // Toast needs the UI thread, so the handler posts its work there. Any exception, such
            // as from a task without a job, is swallowed so that an alarm can't crash the
            // activity. The text reads e.g. '08:30: ' plus the product description, or just the
            // description when the task has no start time.
            RunOnUiThread(() =>
            {
                try
                {
                    var toast = Toast.MakeText(this, (e.Task.Start.HasValue ? e.Task.Start.Value.ToString("HH:mm") + ": " : "") + e.Task.Job.ProductDescription, ToastLength.Short);
                    toast.SetGravity(GravityFlags.Top | GravityFlags.CenterHorizontal, 0, 10);
                    toast.Show();
                } catch
                { }

            });
        }

        protected void BtnLogout_Click(object sender, EventArgs e)
        {
            ISharedPreferences preferences = PreferenceManager.GetDefaultSharedPreferences(this);
            ISharedPreferencesEditor editor = preferences.Edit();
            // Putting null removes the saved username and password. Apply writes the change
            // asynchronously, and the login activity starts right after.
            editor.PutString("Username", null);
            editor.PutString("Password", null);
            editor.Apply();

            StartActivity(typeof(LoginActivity));
        }
        protected void InitToolbar()
        {
            var employee = DataManager.Employee;
            var btnLogout = FindViewById<Button>(Resource.Id.btnLogout);
            btnLogout.Click += BtnLogout_Click;

            var employeeName = FindViewById<TextView>(Resource.Id.employeeName);
            // A missing employee leaves the name label empty instead of failing.
            if (employee != null)
            {
                employeeName.Text = employee.Name;
            }
            else
            {
                employeeName.Text = "";
            }
        }

        public static void SetListViewHeightBasedOnChildren(ListView listView)
        {
            // With no adapter there is nothing to measure, so the height is left as it was.
            if (listView.Adapter == null)
            {
                // pre-condition
                return;
            }

            listView.NestedScrollingEnabled = true;
            // The total is both paddings, plus each row's height measured without limits, plus 20
            // per row, plus one divider between each pair of rows. For example, paddings 8 and 8,
            // three rows of 50 and a divider of 2 give 16+150+60+4 = 230.
            int totalHeight = listView.PaddingTop + listView.PaddingBottom;
            for (int i = 0; i < listView.Count; i++)
            {
                View listItem = listView.Adapter.GetView(i, null, listView);
                if (listItem.GetType() == typeof(ViewGroup))
                {
                    listItem.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                }
                listItem.Measure(View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                totalHeight += listItem.MeasuredHeight;
            }

            totalHeight += listView.Count * 20;

            listView.LayoutParameters.Height = totalHeight + (listView.DividerHeight * (listView.Count - 1));
        }
    }
}
