/*
 * Shows the details of the task whose id is in DataManager.TaskId and offers a button that opens
 * TaskExecuteActivity. OnCreate only wires that button, or finishes when there is no task id,
 * while OnResume does the work on every return to the screen. OnResume first reports time for a
 * pending execution of this task. It then loads the task from QuavizaApi, stores it and its job id
 * in DataManager, and fills the text fields, the spare-part list and a generated table of
 * operations. If the task can't be loaded, the activity finishes.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using JalsaBex.AppCode;
using MiteBex.Model;
using MiteBex;

namespace JalsaBex
{
    [Activity(Label = "TaskDetailsActivity")]
    public class TaskDetailsActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.TaskDetails);
            InitToolbar();

            // A task id of zero or below means no task is selected, so the screen closes without
            // wiring anything.
            if (DataManager.TaskId > 0)
            {
                var buttonExecute = FindViewById<Button>(Resource.Id.task_details_button_execute);
                buttonExecute.Click += delegate {

                    var intent = new Intent(this, typeof(TaskExecuteActivity));
                    StartActivity(intent);

                };
            }
            else
            {
                Finish();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Cleared on each resume, so whatever App._file held is not carried onto this screen.
            App._file = null;

            if (DataManager.TaskId > 0)
            {

                // A matching ExecuteTaskId means an execution of this task was started, so the
                // span from ExecuteStartTime to now is reported. The id and Guid are cleared only
                // when RegisterTimeUsed returns true, so after a false result the same report is
                // tried again on the next resume.
                if (DataManager.ExecuteTaskId == DataManager.TaskId)
                {
                    if (QuavizaApi.Instance.RegisterTimeUsed(DataManager.Token, DataManager.ExecuteTaskId, DataManager.ExecuteStartTime, DateTime.Now, DataManager.Guid.Value))
                    {
                        DataManager.ExecuteTaskId = 0;
                        DataManager.Guid = null;
                    }
                }

                // The fetched task is stored in DataManager even when it is null; the null case
                // closes the screen below.
                var task = QuavizaApi.Instance.GetTask(DataManager.Token, DataManager.TaskId);
                DataManager.Task = task;
                if (task != null) {
                    DataManager.JobId = task.Job.Id;

                    // A finished task hides the execute button; nothing in this method makes the
                    // button visible again.
                    if (task.Done)
                    {
                        var buttonExecute = FindViewById<Button>(Resource.Id.task_details_button_execute);
                        buttonExecute.Visibility = ViewStates.Gone;
                    }

                    TextView textView = null;
                    // Without a start time, both start fields show the fixed text. With one, a
                    // start at 14:30 lasting 45 minutes shows as 14:30 (45 minutter).
                    if (task.Start.HasValue)
                    {
                        textView = FindViewById<TextView>(Resource.Id.task_details_textview_start);
                        textView.Text = task.Start.Value.ToString("dd-MM-yyyy");

                        textView = FindViewById<TextView>(Resource.Id.task_details_textview_start_time);
                        textView.Text = task.Start.Value.ToString("HH:mm") + " (" + task.DurationInMinutes + " minutter)";
                    }
                    else
                    {
                        textView = FindViewById<TextView>(Resource.Id.task_details_textview_start);
                        textView.Text = "Ukendt";
                        textView = FindViewById<TextView>(Resource.Id.task_details_textview_start_time);
                        textView.Text = "Ukendt";
                    }

                    // Without a customer, only the name field is set; the phone field keeps
                    // whatever text it already has.
                    if (task.Job.Customer != null)
                    {
                        textView = FindViewById<TextView>(Resource.Id.task_details_textview_customer);
                        textView.Text = task.Job.Customer.Name;
                        textView = FindViewById<TextView>(Resource.Id.task_details_textview_customer_phone);
                        textView.Text = task.Job.Customer.PhoneNo;
                    }
                    else
                    {
                        textView = FindViewById<TextView>(Resource.Id.task_details_textview_customer);
                        textView.Text = "Ukendt";
                    }
                    textView = FindViewById<TextView>(Resource.Id.task_details_textview_job);
                    textView.Text = task.Job.SeqNo.ToString();
                    textView = FindViewById<TextView>(Resource.Id.task_details_textview_state);
                    textView.Text = this.Resources.GetString(EnumHelper.GetTaskStateResourceString(task.State));
                    textView = FindViewById<TextView>(Resource.Id.task_details_textview_product_name);
                    // The plate number is appended after a dash only when present; for example,
                    // description Van with plate 123 gives Van - 123.
                    textView.Text = task.Job.ProductDescription + (task.Job.ProductPlateNo != null ? " - " + task.Job.ProductPlateNo : "");
                    textView = FindViewById<TextView>(Resource.Id.task_details_textview_product_chassisno);
                    textView.Text = this.Resources.GetString(Resource.String.task_details_chassis) + ": " + task.Job.ProductChassisNo;
                    textView = FindViewById<TextView>(Resource.Id.task_details_textview_product_keyno);
                    textView.Text = this.Resources.GetString(Resource.String.task_details_keyno) + ": " + task.Job.ProductKeyNo;
                    textView = FindViewById<TextView>(Resource.Id.task_details_textview_product_equipmentcode);
                    textView.Text = this.Resources.GetString(Resource.String.task_create_createTask_equipmentcode) + ": " + task.Job.ProductLocation;
                    textView = FindViewById<TextView>(Resource.Id.task_details_title_text);
                    textView.Text = this.Resources.GetString(Resource.String.task_create_createTask_title) + " " + GetTaskTypeDescription(task.Type);
                    textView = FindViewById<TextView>(Resource.Id.task_details_textview_text);
                    textView.Text = task.Description;
                    textView = FindViewById<TextView>(Resource.Id.task_details_textview_type_time);
                    // This is shown as hh:mm:ss; the hours count whole days too, so 1 day 2 h 5 min
                    // shows as 26:05:00.
                    textView.Text = ((int)task.Used.TotalHours).ToString("00") + ":" + task.Used.Minutes.ToString("00") + ":" + task.Used.Seconds.ToString("00");

                    // The spare-part adapter is set only when there are items; the list height is
                    // then set through BaseActivity.SetListViewHeightBasedOnChildren.
                    if (task.TaskItems.Count > 0)
                    {
                        var partListView = FindViewById<ListView>(Resource.Id.task_details_listview_spareparts);
                        partListView.Adapter = new SparePartAdapter(this, task.TaskItems);
                        BaseActivity.SetListViewHeightBasedOnChildren(partListView);
                    }

                    var layoutOperations = FindViewById<LinearLayout>(Resource.Id.task_details_layout_operations);
                    // Rows are rebuilt from scratch on each resume; without clearing, every return
                    // to the screen would append another copy of the table.
                    layoutOperations.RemoveAllViews();
                    // Operations without an OperationId, or with one of zero or below, are left
                    // out of the table.
                    foreach (var operation in task.Operations.Where(m => m.OperationId.HasValue && m.OperationId.Value > 0))
                    {
                        // Each row is a horizontal layout with four 100 dp columns for operation,
                        // position, action and chosen response, with 20 px of space below it.
                        var layout = new LinearLayout(this);
                        layout.Orientation = Orientation.Horizontal;
                        var layoutparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                        layoutparams.SetMargins(0, 0, 0, 20);
                        layout.LayoutParameters = layoutparams;

                        var cellTextView = new TextView(this);
                        // Widths are given in dp and converted to pixels for the current screen
                        // density.
                        cellTextView.LayoutParameters = new ViewGroup.LayoutParams(ConvertDpToPixels(100), ViewGroup.LayoutParams.WrapContent);
                        cellTextView.Text = operation.OperationDescription;
                        layout.AddView(cellTextView);

                        cellTextView = new TextView(this);
                        cellTextView.LayoutParameters = new ViewGroup.LayoutParams(ConvertDpToPixels(100), ViewGroup.LayoutParams.WrapContent);
                        cellTextView.Text = operation.PositionDescription;
                        layout.AddView(cellTextView);

                        cellTextView = new TextView(this);
                        cellTextView.LayoutParameters = new ViewGroup.LayoutParams(ConvertDpToPixels(100), ViewGroup.LayoutParams.WrapContent);
                        cellTextView.Text = operation.ActionDescription;
                        layout.AddView(cellTextView);

                        cellTextView = new TextView(this);
                        cellTextView.LayoutParameters = new ViewGroup.LayoutParams(ConvertDpToPixels(100), ViewGroup.LayoutParams.WrapContent);
                        // The response column shows the description of the response whose Id
                        // equals ResponseId, and stays empty when ResponseId is null or no
                        // response matches.
                        cellTextView.Text = operation.ResponseId != null && operation.Responses.Exists(m => m.Id == operation.ResponseId.Value) ? operation.Responses.Where(m => m.Id == operation.ResponseId.Value).FirstOrDefault().Description : "";
                        layout.AddView(cellTextView);

                        layoutOperations.AddView(layout);
                    }

                    // After about 100 ms, a background thread posts a scroll back to the top; the
                    // scroll itself runs on the UI thread because views may only be changed there.
                    new Thread(new ThreadStart(() => {
                        Thread.Sleep(100);
                        RunOnUiThread(() => {
                            var scrollView = FindViewById<ScrollView>(Resource.Id.task_details_scrollview);
                            scrollView.ScrollTo(0, 0);
                        });
                    })).Start();
                }
                else
                {
                    Finish();
                    
                }
            }
        }

        private int ConvertPixelsToDp(float pixelValue)
        {
            // Divides by density and truncates toward zero; at density 2.0, 301 px gives 150 dp.
            var dp = (int)((pixelValue) / Resources.DisplayMetrics.Density);
            return dp;
        }

        private int ConvertDpToPixels(int dpValue)
        {
            // Multiplies by density and truncates; at density 2.625, 100 dp gives 262 px, since
            // 262.5 is cut down.
            var px = (int)(dpValue * Resources.DisplayMetrics.Density);
            return px;
        }

        private string GetTaskTypeDescription(int type)
        {
            // Type codes 0 to 14 each map to their own string; any other value, including
            // negatives, falls back to the other-type string.
            switch (type)
            {
                case 0:
                    return this.Resources.GetString(Resource.String.task_type_overhaling);
                case 1:
                    return this.Resources.GetString(Resource.String.task_type_electronic);
                case 2:
                    return this.Resources.GetString(Resource.String.task_type_park);
                case 3:
                    return this.Resources.GetString(Resource.String.task_type_tire);
                case 4:
                    return this.Resources.GetString(Resource.String.task_type_battery);
                case 5:
                    return this.Resources.GetString(Resource.String.task_type_glass);
                case 6:
                    return this.Resources.GetString(Resource.String.task_type_headlight);
                case 7:
                    return this.Resources.GetString(Resource.String.task_type_bulb);
                case 8:
                    return this.Resources.GetString(Resource.String.task_type_light);
                case 9:
                    return this.Resources.GetString(Resource.String.task_type_climate);
                case 10:
                    return this.Resources.GetString(Resource.String.task_type_paint);
                case 11:
                    return this.Resources.GetString(Resource.String.task_type_crash);
                case 12:
                    return this.Resources.GetString(Resource.String.task_type_mechanics);
                case 13:
                    return this.Resources.GetString(Resource.String.task_type_mobile);
                case 14:
                    return this.Resources.GetString(Resource.String.task_type_key);
                default:
                    return this.Resources.GetString(Resource.String.task_type_other);
            }
        
        }
    }
}
