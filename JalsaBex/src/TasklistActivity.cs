/*
 * Shows the employee's task list and opens a task's details when a row is tapped. If DataManager
 * has no employee, OnCreate sends the user back to MainActivity; otherwise it wires up the list.
 * It then asks for missing runtime permissions. Each OnResume reloads the tasks from the API on a
 * worker thread, sorts them by start time, stores them in DataManager.Tasks and binds them to the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using MiteBex;
using JalsaBex.AppCode;

namespace JalsaBex
{
    [Activity(Label = "TasksActivity")]
    public class TasklistActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Tasks);
            InitToolbar();

            var employee = DataManager.Employee;

            if (employee == null)
            {
                //redirect til login side
                StartActivity(typeof(MainActivity));
                // Finish does not return from OnCreate, so the permission check below still runs
                // for this closing activity.
                Finish();
            }
            else
            {
                var employeeNameTV = FindViewById<TextView>(Resource.Id.employeeName);
                // Shows today's date as a two-digit day, two-digit month and four-digit year,
                // separated by dashes.
                employeeNameTV.Text = DateTime.Now.ToString("dd-MM-yyyy");

                var tasksLV = FindViewById<ListView>(Resource.Id.tasksLV);
                tasksLV.ItemClick += TasksLV_ItemClick;
            }

            // Runtime permissions exist only from API 23 on. Only permissions not yet granted are
            // requested, in one call with request code 10, which identifies the answer in
            // OnRequestPermissionsResult.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                var permissionList = new List<string>();
                if (CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) != Permission.Granted) { permissionList.Add(Android.Manifest.Permission.AccessFineLocation); }
                if (CheckSelfPermission(Android.Manifest.Permission.AccessCoarseLocation) != Permission.Granted) { permissionList.Add(Android.Manifest.Permission.AccessCoarseLocation); }
                if (CheckSelfPermission(Android.Manifest.Permission.Camera) != Permission.Granted) { permissionList.Add(Android.Manifest.Permission.Camera); }
                if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted) { permissionList.Add(Android.Manifest.Permission.ReadExternalStorage); }
                if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted) { permissionList.Add(Android.Manifest.Permission.WriteExternalStorage); }
                if (CheckSelfPermission(Android.Manifest.Permission.Bluetooth) != Permission.Granted) { permissionList.Add(Android.Manifest.Permission.Bluetooth); }
                if (CheckSelfPermission(Android.Manifest.Permission.BluetoothAdmin) != Permission.Granted) { permissionList.Add(Android.Manifest.Permission.BluetoothAdmin); }
                if (CheckSelfPermission(Android.Manifest.Permission.BluetoothPrivileged) != Permission.Granted) { permissionList.Add(Android.Manifest.Permission.BluetoothPrivileged); }
                if (CheckSelfPermission(Android.Manifest.Permission.CallPhone) != Permission.Granted) { permissionList.Add(Android.Manifest.Permission.CallPhone); }

                if (permissionList.Count > 0)
                {
                    RequestPermissions(permissionList.ToArray(), 10);
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The network call runs on a worker thread, and the adapter is set through
            // RunOnUiThread because Android views may only be changed on the UI thread. Any
            // failure, including a missing employee, shows a short toast, and the list keeps its
            // previous adapter.
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate
            {
                var tasksLV = FindViewById<ListView>(Resource.Id.tasksLV);

                try
                {
                    // Overwrites the shared DataManager.Tasks, which AlarmManager also replaces
                    // with an unsorted list on its own timer.
                    DataManager.Tasks = QuavizaApi.Instance.GetTasks(DataManager.Token, DataManager.Employee.Id).OrderBy(m => m.Start).ToList();

                    RunOnUiThread(() =>
                    {
                        tasksLV.Adapter = new AppCode.TaskAdapter(this, DataManager.Tasks);
                    });
                }
                catch (Exception)
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "Hent værkstedsopgaver mislykkes", ToastLength.Short).Show();
                    });
                }

            })).Start();
        }


        /// <summary>
        /// e.Id is the adapter's long item id; Convert.ToInt32 throws OverflowException when it is
        /// outside the int range.
        /// </summary>
        private void TasksLV_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            GoToTaskActivity(Convert.ToInt32(e.Id));
        }

        /// <summary>
        /// The id reaches TaskDetailsActivity through DataManager.TaskId rather than as an intent
        /// extra.
        /// </summary>
        private void GoToTaskActivity(int id)
        {
            var intent = new Intent(this, typeof(TaskDetailsActivity));

            DataManager.TaskId = id;
            StartActivity(intent);
        }
    }
}
