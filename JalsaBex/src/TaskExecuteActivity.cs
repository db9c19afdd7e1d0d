/*
 * Shows the task being executed, keeps a running clock for it and saves the mechanic's edits to
 * the server. OnCreate wires the buttons and starts a new execution session in DataManager
 * (ExecuteTaskId, ExecuteStartTime, Guid) when the chosen task differs from the running one.
 * OnResume reloads the task from the server, fills the views, rebuilds the operation and report
 * rows and starts the single clock thread. That thread redraws the clock each second and registers
 * the time used about once a minute. Product fields save through 500 ms one-shot debounce timers,
 * free-text notes through the shared _textSaves chain, and photos through a camera intent whose
 * result is scaled and uploaded on a background thread.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;

using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text;

using Java.IO;

using MiteBex;
using MiteBex.Model;
using System.IO;
using JalsaBex.AppCode;
using Android.Runtime;
using Android.Content.PM;
using System.Timers;

namespace JalsaBex
{
    [Activity(Label = "TaskExecute")]    
    public class TaskExecuteActivity : BaseActivity
    {
        /// <summary>
        /// Left at its default value (new DateTime()) unless OnCreate starts a new session.
        /// UpdateTimerUI posts time only once this is later than that default, so an instance that
        /// resumes an already running session never posts periodically.
        /// </summary>
        private DateTime _lastSendTimeToServer = new DateTime();

        /// <summary>
        /// This keeps the UpdateTimerUI loop running. The first OnResume starts the one loop, and
        /// it stops only when OnDestroy clears this flag.
        /// </summary>
        private bool _updateTimer = true;
        /// <summary>
        /// Stays null until the first OnResume; the null check there keeps resumes from starting a
        /// second clock loop.
        /// </summary>
        private Thread _updateTimerThread;

        /// <summary>
        /// Text saves run one at a time, in the order the changes were made, so the last text
        /// typed is the one the server keeps.
        /// </summary>
        private System.Threading.Tasks.Task _textSaves = System.Threading.Tasks.Task.CompletedTask;

        /// <summary>
        /// A one-shot 500 ms debounce for the chassis number field. AutoReset is set to false in
        /// OnCreate, so it fires once after the last restart. Elapsed is raised on a thread-pool
        /// thread, which is why the handlers post their toasts through RunOnUiThread.
        /// </summary>
        private System.Timers.Timer _updateChassisNoTimer = new System.Timers.Timer(500);
        /// <summary>
        /// The same debounce pattern, applied to the key number field.
        /// </summary>
        private System.Timers.Timer _updateKeyNoTimer = new System.Timers.Timer(500);
        /// <summary>
        /// The same debounce pattern, applied to the location field.
        /// </summary>
        private System.Timers.Timer _updateLocationTimer = new System.Timers.Timer(500);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.TaskExecute);                        

            InitToolbar();

            // With AutoReset off, each Stop/Start in an AfterTextChanged handler pushes the save
            // back. For example, three keystrokes 200 ms apart lead to one save, 500 ms after the
            // third.
            _updateChassisNoTimer.AutoReset = false;
            _updateChassisNoTimer.Elapsed += _updateChassisNoTimer_Elapsed;

            _updateKeyNoTimer.AutoReset = false;
            _updateKeyNoTimer.Elapsed += _updateKeyNoTimer_Elapsed;

            _updateLocationTimer.AutoReset = false;
            _updateLocationTimer.Elapsed += _updateLocationTimer_Elapsed;

            var carGasReportBtn = FindViewById<ImageButton>(Resource.Id.taskExecute_bt_reportCarExamination);
            // Approve calls RegisterTimeUsed for the span from ExecuteStartTime to now. Only if
            // that returns true does it mark the time slot done (its result is not checked) and
            // close the activity. If it returns false, the dialog simply closes and the activity
            // stays open. DataManager.Guid must be set here, because .Value is read.
            carGasReportBtn.Click += (sender, e) =>
            {                
                var builder = new global::Android.App.AlertDialog.Builder(this);
                builder.SetTitle(Resources.GetString(Resource.String.taskExecute_AlertDialogTile));
                builder.SetMessage(Resources.GetString(Resource.String.taskExecute_AlertDialogMessage));

                builder.SetPositiveButton(Resources.GetString(Resource.String.taskExecute_AlertDialogApprove),
                  (senderAlert, args) =>
                  {
                      // Code for Approve button
                      if (QuavizaApi.Instance.RegisterTimeUsed(
                          AppCode.DataManager.Token,
                          AppCode.DataManager.ExecuteTaskId,
                          AppCode.DataManager.ExecuteStartTime,
                          DateTime.Now,
                          AppCode.DataManager.Guid.Value))
                      {
                          // save timeslot as done
                          QuavizaApi.Instance.SetTaskTimeSlotDone(
                              AppCode.DataManager.Token,
                              AppCode.DataManager.ExecuteTaskId);
                          // Clearing ExecuteTaskId and Guid ends the session, so the next OnCreate
                          // for any task starts a fresh clock and a new Guid.
                          AppCode.DataManager.ExecuteTaskId = 0;
                          AppCode.DataManager.Guid = null;
                          this.Finish();
                      }
                  });

                // Cancel does nothing beyond the dialog's own dismissal, and the clock keeps
                // running.
                builder.SetNegativeButton(Resources.GetString(Resource.String.taskExecute_AlertDialogDeny),
                  delegate (object senderAlert, DialogClickEventArgs args)
                  {
                      // Code for Cancel button
                  });

                Dialog dialog = builder.Create();
                dialog.Show();
            };

            var registerTimeBtn = FindViewById<ImageButton>(Resource.Id.taskExecute_bottomBar_bt_registerTime);
            // Registers the elapsed time without marking the slot done. On success the session
            // ends as in the approve path; on failure a toast appears and the activity stays open.
            registerTimeBtn.Click += (sender, e) =>
            {
                // save timeslot as done
                if (QuavizaApi.Instance.RegisterTimeUsed(
                    AppCode.DataManager.Token,
                          AppCode.DataManager.ExecuteTaskId,
                          AppCode.DataManager.ExecuteStartTime,
                          DateTime.Now,
                          AppCode.DataManager.Guid.Value))
                {
                    AppCode.DataManager.ExecuteTaskId = 0;
                    AppCode.DataManager.Guid = null;
                    this.Finish();
                }
                else
                {
                    Toast.MakeText(this, Resource.String.general_errorSaveToServer, ToastLength.Long).Show();
                }                
            };

            var createSparePartBtn = FindViewById<ImageButton>(Resource.Id.taskExecute_bottomBar_bt_createSparePart);
            createSparePartBtn.Click += (sender, e) =>
            {
                // On return OnResume reloads the task from the server, so spare parts added there
                // show up in the list.
                var intent = new Intent(this, typeof(AddSparePartsActivity));
                StartActivity(intent);
            };

            var addImageBtn = FindViewById<ImageButton>(Resource.Id.taskExecute_bottomBar_bt_createImage);
            addImageBtn.Click += (sender, e) =>
            {
                try
                {
                    var intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);                    
                    // App._file is shared static state. OnActivityResult reads it after the camera
                    // returns, and a new GUID in the name gives every capture its own file.
                    // App._dir must already have been set by OnResume.
                    App._file = new Java.IO.File(App._dir, String.Format("Workshop_{0}.jpg", Guid.NewGuid()));

                    intent.PutExtra(global::Android.Provider.MediaStore.ExtraOutput, global::Android.Net.Uri.FromFile(App._file));

                    // Request code 0. OnActivityResult does not check the request code and handles
                    // any Ok result for which App._file exists.
                    StartActivityForResult(intent, 0);
                }
                catch (Exception ex)
                {
                    // Any failure while building or launching the camera intent is shown as a
                    // toast with the exception message.
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                    });
                }
            };

            var addCarGasBtn = FindViewById<ImageButton>(Resource.Id.taskExecute_bottomBar_bt_createCarExamination);
            addCarGasBtn.Click += (sender, e) =>
            {
                // The shared flag is set before the gas report screen starts, so that screen sees
                // it on creation.
                DataManager.ReloadGasReport = true;

                var intent = new Intent(this, typeof(CreateGasReportActivity));
                StartActivity(intent);
            };

            var timeslotResponseDescriptionET = FindViewById<EditText>(Resource.Id.taskExecute_relationTask_et_responseDescription);
            // Attached once here and left attached, so when OnResume assigns this field's Text, a
            // save of the loaded text is queued on each resume.
            timeslotResponseDescriptionET.TextChanged += timeslotResponseDescription_TextChanged;

            // A new session starts only when the selected task is not the one already running.
            // Returning to the same task keeps the start time and Guid, so the clock continues.
            // For example, after a finish (ExecuteTaskId 0) and opening task 57, a new session
            // starts at the current time.
            if (AppCode.DataManager.ExecuteTaskId != AppCode.DataManager.TaskId)
            {
                AppCode.DataManager.ExecuteTaskId = AppCode.DataManager.TaskId;
                AppCode.DataManager.ExecuteStartTime = DateTime.Now;
                AppCode.DataManager.Guid = Guid.NewGuid();
                _lastSendTimeToServer = DateTime.Now;
            }

            // The camera permission is asked for at runtime on API 23 and later, with request code
            // 10.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (CheckSelfPermission(Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                {
                    RequestPermissions(new string[] { Manifest.Permission.Camera }, 10);
                }
            }
        }

        private void ChassisNo_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            _updateChassisNoTimer.Stop();
            _updateChassisNoTimer.Start();           
        }

        /// <summary>
        /// Reads the field's text when the timer fires, not when the key was pressed, so the last
        /// value typed is the one sent. On success the in-memory job is updated to match; on
        /// failure only a toast appears and the cached value is left unchanged.
        /// </summary>
        private void _updateChassisNoTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var text = FindViewById<TextView>(Resource.Id.taskExecute_basisInfo_tv_chassisNo).Text;
            if (QuavizaApi.Instance.UpdateProductAttribute(AppCode.DataManager.Token, AppCode.DataManager.Task.Job.Id, 391, text))
            {
                AppCode.DataManager.Task.Job.ProductChassisNo = text;
            }
            else
            {
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, Resource.String.taskExecute_error_save_productAttribute, ToastLength.Long).Show();
                });
            }
        }

        private void ProductKeyNo_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            _updateKeyNoTimer.Stop();
            _updateKeyNoTimer.Start();
        }

        /// <summary>
        /// The same as the chassis handler, for the key number field and its own attribute id.
        /// </summary>
        private void _updateKeyNoTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var text = FindViewById<TextView>(Resource.Id.taskExecute_basisInfo_tv_keyNo).Text;
            if (QuavizaApi.Instance.UpdateProductAttribute(AppCode.DataManager.Token, AppCode.DataManager.Task.Job.Id, 392, text))
            {
                AppCode.DataManager.Task.Job.ProductKeyNo = text;
            }
            else
            {
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, Resource.String.taskExecute_error_save_productAttribute, ToastLength.Long).Show();
                });
            }
        }

        private void ProductLocation_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            _updateLocationTimer.Stop();
            _updateLocationTimer.Start();
        }

        /// <summary>
        /// The same as the chassis handler, for the location field and its own attribute id.
        /// </summary>
        private void _updateLocationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var text = FindViewById<TextView>(Resource.Id.taskExecute_basisInfo_tv_location).Text;
            if (QuavizaApi.Instance.UpdateProductAttribute(AppCode.DataManager.Token, AppCode.DataManager.Task.Job.Id, 875, text))
            {
                AppCode.DataManager.Task.Job.ProductLocation = text;
            }
            else
            {
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, Resource.String.taskExecute_error_save_productAttribute, ToastLength.Long).Show();
                });
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok && App._file.Exists())
            {
                // Decoding, compressing and uploading run on a separate thread so the UI thread is
                // not blocked. UI work inside is posted back with RunOnUiThread.
                new Thread(() =>
                {
                    try
                    {
                        var imageView = FindViewById<ImageView>(Resource.Id.taskExecute_imageDisplay_bt_imageToDisplay);
                        
                        // Clears the previous preview first, so an older photo is not shown while
                        // the new one uploads.
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                imageView.SetImageBitmap(null);
                            }
                            catch
                            {
                            }
                        });


                        byte[] imgData;
                        // The full-size image is decoded from the camera file. Any exception in
                        // decoding, scaling, compressing or uploading falls through to the outer
                        // catch and appears as a toast.
                        using (var bmp = BitmapFactory.DecodeFile(App._file.AbsolutePath))
                        {
                            using (var ms = new MemoryStream())
                            {
                                // The longer side is capped at 2000 px and the aspect ratio kept.
                                // For example, 4000x3000 becomes 2000x1500 and 3000x4000 becomes
                                // 1500x2000. A square 3000x3000 matches neither branch, because
                                // the comparisons are strict, so it is sent at full size.
                                if (bmp.Width > 2000 && bmp.Width > bmp.Height)
                                {
                                    var newWidth = 2000;
                                    // The float cast matters: integer division of 2000 by 4000
                                    // would give 0 and a zero height.
                                    var newHeight = (int)(bmp.Height * (newWidth / (float)bmp.Width));
                                    using (var bitmapNew = Bitmap.CreateScaledBitmap(bmp, newWidth, newHeight, true))
                                    {
                                        bitmapNew.Compress(Bitmap.CompressFormat.Jpeg, 80, ms); // JPG compress format to allow integration with API
                                        imgData = ms.ToArray();
                                    }
                                }
                                else
                                {
                                    if (bmp.Height > 2000 && bmp.Height > bmp.Width)
                                    {
                                        var newHeight = 2000;
                                        var newWidth = (int)(bmp.Width * (newHeight / (float)bmp.Height));
                                        using (var bitmapNew = Bitmap.CreateScaledBitmap(bmp, newWidth, newHeight, true))
                                        {
                                            bitmapNew.Compress(Bitmap.CompressFormat.Jpeg, 80, ms); // JPG compress format to allow integration with API
                                            imgData = ms.ToArray();
                                        }
                                    }
                                    else
                                    {
                                        // Images within 2000 px, and square ones, are recompressed
                                        // without scaling, at JPEG quality 80 like the scaled
                                        // ones.
                                        bmp.Compress(Bitmap.CompressFormat.Jpeg, 80, ms); // JPG compress format to allow integration with API
                                        imgData = ms.ToArray();
                                    }
                                }
                            }

                            // Uploads the JPEG bytes for the current job and task, using the
                            // capture file's name as the image name.
                            if (QuavizaApi.Instance.AddImageToTask(
                                AppCode.DataManager.Token,
                                new TaskImage()
                                {
                                    JobId = AppCode.DataManager.Task.Job.Id,
                                    TaskId = AppCode.DataManager.Task.Id,
                                    BitmapData = imgData,
                                    EmployeeId = DataManager.Employee.Id,
                                    Name = App._file.Name
                                })
                                )
                            {
                                Bitmap bitmapToDisplay = null;

                                if (App._file.Exists())
                                {
                                    // InSampleSize 4 decodes at a quarter of the width and height,
                                    // enough for the preview. It reads the file before the file is
                                    // deleted below.
                                    bitmapToDisplay = BitmapFactory.DecodeFile(App._file.AbsolutePath, new BitmapFactory.Options { InSampleSize = 4, InJustDecodeBounds = false });
                                }

                                RunOnUiThread(() =>
                                {
                                    Toast.MakeText(this, Resource.String.taskExecute_error_save_image_success, ToastLength.Short).Show();

                                    try
                                    {
                                        if (bitmapToDisplay != null)
                                            imageView.SetImageBitmap(bitmapToDisplay);
                                    }
                                    catch
                                    {
                                    }
                                });
                                // The camera file is deleted only after a successful upload; a
                                // failed upload leaves it on disk. Delete errors are ignored.
                                try
                                {
                                    App._file.Delete();
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    Toast.MakeText(this, Resource.String.taskExecute_error_save_image_fail, ToastLength.Long).Show();
                                });
                            }
                        }
                    }        
                    catch (Exception ex)
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                        });
                    }
                }).Start();
            }

            // Runs right after the upload thread starts, not after it finishes.
            GC.Collect();
        }

        /// <summary>
        /// Runs on every return to the screen, including from the camera, spare parts and report
        /// screens. It reloads the task from the server and rebuilds all dynamic views.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            TextView timer = FindViewById<TextView>(Resource.Id.taskExecute_bottomBar_tv_timer);
            // Draws the clock straight away instead of waiting for the first tick. Only the Hours
            // component is shown, so whole days drop out: 25 hours 3 minutes shows as 01:03:00.
            var ts = DateTime.Now.Subtract(AppCode.DataManager.ExecuteStartTime);
            timer.Text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");

            // Without a positive TaskId no view is filled, but the clock thread is still started
            // below.
            if (AppCode.DataManager.TaskId > 0)
            {
                AppCode.DataManager.Task =
                QuavizaApi.Instance.GetTask(AppCode.DataManager.Token, AppCode.DataManager.TaskId);

                if (AppCode.DataManager.Task != null)
                {
                    // App._dir is set here, so the camera button works only after a resume that
                    // found a task.
                    App._dir = new Java.IO.File(global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures), "QuavizaWorkshop");

                    // create the storage directory if it does not exist
                    if (!App._dir.Exists())
                    {
                        // If the directory cannot be created, the image-fail toast is shown early,
                        // before any capture.
                        Boolean result = App._dir.Mkdirs();

                        if (!result)
                            Toast.MakeText(this, Resource.String.taskExecute_error_save_image_fail, ToastLength.Long).Show();
                    }

                    TextView textView = FindViewById<TextView>(Resource.Id.taskExecute_relationTask_tv_seqNo);
                    textView.Text = AppCode.DataManager.Task.Job.SeqNo.ToString();

                    // Without a start time, both date and time show the literal text "Ukendt".
                    if (AppCode.DataManager.Task.Start.HasValue)
                    {
                        textView = FindViewById<TextView>(Resource.Id.taskExecute_relationTask_tv_date);
                        textView.Text = AppCode.DataManager.Task.Start.Value.ToString("dd-MM-yyyy");

                        textView = FindViewById<TextView>(Resource.Id.taskExecute_relationTask_tv_time);
                        textView.Text = AppCode.DataManager.Task.Start.Value.ToString("HH:mm") + " (" + AppCode.DataManager.Task.DurationInMinutes.ToString() + " minutter)";
                    }
                    else
                    {
                        textView = FindViewById<TextView>(Resource.Id.taskExecute_relationTask_tv_date);
                        textView.Text = "Ukendt";

                        textView = FindViewById<TextView>(Resource.Id.taskExecute_relationTask_tv_time);
                        textView.Text = "Ukendt";
                    }

                    textView = FindViewById<TextView>(Resource.Id.taskExecute_relationTask_tv_productDescription);
                    // The plate number is appended with " - " only when it is non-empty.
                    textView.Text = AppCode.DataManager.Task.Job.ProductDescription + (!String.IsNullOrEmpty(AppCode.DataManager.Task.Job.ProductPlateNo) ? " - " + AppCode.DataManager.Task.Job.ProductPlateNo : "");

                    if (AppCode.DataManager.Task.Job.Customer != null)
                    {
                        textView = FindViewById<TextView>(Resource.Id.taskExecute_relationTask_tv_customerName);
                        textView.Text = AppCode.DataManager.Task.Job.Customer.Name;
                    }

                    // A null customer or null phone leaves the view unchanged. An empty phone
                    // clears the text but gets no click handler.
                    if (AppCode.DataManager.Task.Job.Customer?.PhoneNo != null)
                    {
                        textView = FindViewById<TextView>(Resource.Id.taskExecute_relationTask_tv_customerPhoneNo);
                        textView.Text = AppCode.DataManager.Task.Job.Customer.PhoneNo;

                        if (!String.IsNullOrEmpty(AppCode.DataManager.Task.Job.Customer.PhoneNo))
                        {
                            // Detached first, so each resume leaves one handler on the number.
                            textView.Click -= CustomerPhoneNo_Click;
                            textView.Click += CustomerPhoneNo_Click;
                        }
                    }

                    EditText txtProductChassisNo = FindViewById<EditText>(Resource.Id.taskExecute_basisInfo_tv_chassisNo);
                    // Detaching before assigning Text keeps the loaded value from restarting the
                    // debounce timer and saving it straight back. Reattaching after makes only
                    // user edits save.
                    txtProductChassisNo.AfterTextChanged -= ChassisNo_AfterTextChanged;
                    txtProductChassisNo.Text = AppCode.DataManager.Task.Job.ProductChassisNo;
                    txtProductChassisNo.AfterTextChanged += ChassisNo_AfterTextChanged;

                    EditText txtProductKeyNo = FindViewById<EditText>(Resource.Id.taskExecute_basisInfo_tv_keyNo);
                    txtProductKeyNo.AfterTextChanged -= ProductKeyNo_AfterTextChanged;
                    txtProductKeyNo.Text = AppCode.DataManager.Task.Job.ProductKeyNo;
                    txtProductKeyNo.AfterTextChanged += ProductKeyNo_AfterTextChanged;

                    EditText txtProductLocation = FindViewById<EditText>(Resource.Id.taskExecute_basisInfo_tv_location);
                    txtProductLocation.AfterTextChanged -= ProductLocation_AfterTextChanged;
                    txtProductLocation.Text = AppCode.DataManager.Task.Job.ProductLocation;
                    txtProductLocation.AfterTextChanged += ProductLocation_AfterTextChanged;

                    TextView txt = FindViewById<TextView>(Resource.Id.taskExecute_relationTask_tv_description);
                    txt.Text = AppCode.DataManager.Task.Job.Description;

                    txt = FindViewById<TextView>(Resource.Id.taskExecute_responsesInfo_tv_descriptionResponse);
                    txt.Text = AppCode.DataManager.Task.Description;

                    var timeslotResponseDescriptionET = FindViewById<EditText>(Resource.Id.taskExecute_relationTask_et_responseDescription);
                    timeslotResponseDescriptionET.Text = AppCode.DataManager.Task.ResponseDescription;

                    if (AppCode.DataManager.Task.Reports != null)
                    {
                        // Only reports with TemplateId 1 make the car examination panel visible;
                        // the others are listed as buttons further down.
                        if (AppCode.DataManager.Task.Reports.Any(m => m.TemplateId == 1))
                        {
                            var panel = FindViewById<RelativeLayout>(Resource.Id.panelCarExamination);
                            panel.Visibility = ViewStates.Visible;
                        }
                    }

                    var operationPanel = FindViewById<LinearLayout>(Resource.Id.taskExecute_operation_panel_ll_operation);
                    // Cleared first, so repeated resumes do not stack duplicate operation rows.
                    operationPanel.RemoveAllViews();

                    // Only operations with a positive OperationId get a heading and a row; the
                    // same filter drives the loop below.
                    if (AppCode.DataManager.Task.Operations.Where(m => m.OperationId.HasValue && m.OperationId.Value > 0).Count() > 0)
                    {
                        FindViewById<TextView>(Resource.Id.taskExecute_operation_panel_tv_operation).Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        FindViewById<TextView>(Resource.Id.taskExecute_operation_panel_tv_operation).Visibility = ViewStates.Gone;
                    }

                    foreach (var operation in AppCode.DataManager.Task.Operations.Where(m => m.OperationId.HasValue && m.OperationId.Value > 0))
                    {
                        var layout = new LinearLayout(this);
                        layout.Orientation = Orientation.Vertical;

                        var txtView = new TextView(this);
                        txtView.LayoutParameters = new ViewGroup.LayoutParams(
                                        ViewGroup.LayoutParams.MatchParent,
                                        ViewGroup.LayoutParams.WrapContent);
                        txtView.Text = operation.OperationDescription;

                        layout.AddView(txtView);

                        txtView = new TextView(this);
                        txtView.LayoutParameters = new ViewGroup.LayoutParams(
                                        ViewGroup.LayoutParams.MatchParent,
                                        ViewGroup.LayoutParams.WrapContent);
                        txtView.Text = operation.PositionDescription + " " + operation.ActionDescription;

                        layout.AddView(txtView);

                        operationPanel.AddView(layout);

                        var spinner = new Spinner(this);
                        // The spinner's view id carries the operation id.
                        // ResponseSpinner_ItemSelected uses it to find the operation again.
                        spinner.Id = operation.Id;
                        spinner.LayoutParameters = new ViewGroup.LayoutParams(
                                        ViewGroup.LayoutParams.MatchParent,
                                        ViewGroup.LayoutParams.WrapContent);

                        var data = operation.Responses.OrderBy(m => m.Sort).Select(m => new SpinnerItem() { Id = m.Id.ToString(), Text = m.Description }).ToList();
                        // The placeholder sits at position 0 with Id "0". The selection handler
                        // treats "0" as no response and sends null.
                        data.Insert(0, new SpinnerItem() { Id = "0", Text = "Vælg" });

                        var adapter = new ArrayAdapter<SpinnerItem>(this, Android.Resource.Layout.SimpleSpinnerItem, data);
                        adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                        spinner.Adapter = adapter;

                        if (operation.ResponseId.HasValue)
                        {
                            // Preselects the stored response by matching its id as text against
                            // the item ids.
                            spinner.SetSelection(adapter.GetPosition(data.FirstOrDefault(m => m.Id == operation.ResponseId.Value.ToString())));
                        }

                        // Attached after the initial selection is set. The handler compares
                        // against operation.ResponseId, so a selection event for the stored value
                        // sends no request.
                        spinner.ItemSelected += ResponseSpinner_ItemSelected;

                        operationPanel.AddView(spinner);

                        var editText = new EditText(this);
                        // The tag holds the operation id that OperationResponseET_TextChanged
                        // sends with the note.
                        editText.Tag = operation.Id;
                        editText.LayoutParameters = new ViewGroup.LayoutParams(
                                        ViewGroup.LayoutParams.MatchParent,
                                        200);
                        // The note is assigned before the TextChanged handler is attached, so
                        // loading it queues no save.
                        editText.Text = operation.Note;
                        editText.TextChanged += OperationResponseET_TextChanged;
                        editText.Hint = Resources.GetString(Resource.String.taskExecute_operation_hint_notes);
                        editText.Gravity = GravityFlags.Top;

                        operationPanel.AddView(editText);

                        var space = new Space(this);
                        space.LayoutParameters = new ViewGroup.LayoutParams(
                                        ViewGroup.LayoutParams.MatchParent,
                                        50);

                        operationPanel.AddView(space);
                    }

                    var otherReportPanel = FindViewById<LinearLayout>(Resource.Id.jaltevia_satus_ll_reports);
                    otherReportPanel.RemoveAllViews();

                    // A null Reports list gives null, which is not greater than 0, so the heading
                    // and panel are hidden.
                    if (AppCode.DataManager.Task.Reports?.Where(m => m.TemplateId != 1).Count() > 0)
                    {
                        otherReportPanel.Visibility = ViewStates.Visible;
                        FindViewById<TextView>(Resource.Id.jaltevia_satus_tv_reports).Visibility = ViewStates.Visible;

                        foreach (var report in AppCode.DataManager.Task.Reports.Where(m => m.TemplateId != 1))
                        {
                            var btn = new Button(this);
                            btn.Tag = report.Id;
                            btn.Text = report.Name;
                            btn.Click += (sender, ea) =>
                            {
                                // The id is read from the clicked button's tag, so each button
                                // opens its own report through DataManager.ReportId.
                                AppCode.DataManager.ReportId = Convert.ToInt32(((Button)sender).Tag);
                                StartActivity(typeof(ReportActivity));
                            };

                            otherReportPanel.AddView(btn);
                        }
                    }
                    else
                    {
                        otherReportPanel.Visibility = ViewStates.Gone;
                        FindViewById<TextView>(Resource.Id.jaltevia_satus_tv_reports).Visibility = ViewStates.Gone;
                    }

                    if (AppCode.DataManager.Task.TaskItems.Count > 0)
                    {
                        var itemList = FindViewById<ListView>(Resource.Id.jaltevia_satus_ll_spareparts);
                        itemList.Adapter = new SparePartAdapter(this, AppCode.DataManager.Task.TaskItems);

                        //resize
                        BaseActivity.SetListViewHeightBasedOnChildren(itemList);
                    }
                }
                else 
                {
                    // The screen closes when the server returns no task for TaskId.
                    this.Finish();
                }
            }

            // Only the first resume starts the loop; later resumes reuse it.
            if (_updateTimerThread == null)
            {
                _updateTimerThread = new Thread(UpdateTimerUI);
                _updateTimerThread.Start();
            }
        }

        private void CustomerPhoneNo_Click(object sender, EventArgs e)
        {
            // ActionDial opens the dialer with the number filled in but does not place the call.
            var uri = Android.Net.Uri.Parse("tel:" + AppCode.DataManager.Task.Job.Customer.PhoneNo);
            var intent = new Intent(Intent.ActionDial, uri);
            this.StartActivity(intent);
        }

        /// <summary>
        /// Each change queues its own request with the full text, after the earlier ones. There is
        /// no debounce here, unlike the product fields.
        /// </summary>
        private void timeslotResponseDescription_TextChanged(object sender, TextChangedEventArgs e)
        {
            var editText = sender as EditText;

            if (editText != null)
            {
                // The text is captured now, so each queued save sends the field as it was at that
                // change. Typing "abc" queues three requests: "a", "ab" and "abc".
                var timeSlotResponse = editText.Text;

                // Each continuation runs after the previous one, whatever its outcome, and off the
                // UI thread, so the failure toast is posted back. It saves against ExecuteTaskId,
                // the running session's task.
                _textSaves = _textSaves.ContinueWith(t =>
                {
                    if (!QuavizaApi.Instance.UpdateTimeSlotResponseDescription(AppCode.DataManager.Token,
                        AppCode.DataManager.ExecuteTaskId,
                        timeSlotResponse))
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, Resource.String.taskExecute_error_save_timeslotResponseDescription, ToastLength.Long).Show();
                        });
                    }
                });
            }
        }

        private void OperationResponseET_TextChanged(object sender, TextChangedEventArgs e)
        {
            var editText = sender as EditText;
            if (editText != null)
            {
                // The operation id comes from the tag set when the row was built in OnResume.
                var jobTimeOperationId = Convert.ToInt32(editText.Tag);
                var operationResponseDescription = editText.Text;

                // This uses the same chain as the time-slot text, so note saves and
                // response-description saves are all sent one after another.
                _textSaves = _textSaves.ContinueWith(t =>
                {
                    if (!QuavizaApi.Instance.UpdateTaskOperationResponseDescription(AppCode.DataManager.Token,
                        jobTimeOperationId,
                        operationResponseDescription))
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, Resource.String.taskExecute_error_save_timeslotResponseDescription, ToastLength.Long).Show();
                        });
                    }
                });
            }
        }

        private void ResponseSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = null;
            if (sender.GetType() == typeof(Spinner))
            {
                spinner = sender as Spinner;
                // The spinner id was set to the operation id, which links the event back to its
                // operation.
                var operation = AppCode.DataManager.Task.Operations.FirstOrDefault(m => m.Id == spinner.Id);
                if (operation != null)
                {
                    var item = ObjectTypeHelper.Cast<SpinnerItem>(spinner.GetItemAtPosition(e.Position));
                    if (item != null)
                    {
                        // A request is sent only when the choice differs from the stored one. With
                        // ResponseId null, choosing the placeholder sends nothing. With ResponseId
                        // 5, choosing 7 sends 7, and choosing the placeholder (0 != 5) sends null,
                        // which clears it.
                        if ((operation.ResponseId == null && Convert.ToInt32(item.Id) > 0) ||
                            (operation.ResponseId != null && Convert.ToInt32(item.Id) != operation.ResponseId))
                        {
                            int? responseId = Convert.ToInt32(item.Id);
                            if (responseId == 0)
                                responseId = null;

                            if (QuavizaApi.Instance.UpdateTaskOperationResponse(AppCode.DataManager.Token,
                                    operation.Id,
                                    responseId))
                            {
                                // The cached operation is updated only after the server accepts,
                                // so later comparisons use the saved value.
                                operation.ResponseId = responseId;
                            }
                            else
                            {
                                // On failure the spinner goes back to the stored choice. The
                                // resulting selection event matches ResponseId, so it sends no
                                // second request.
                                if (operation.ResponseId == null)
                                {
                                    spinner.SetSelection(0);
                                }
                                else
                                {
                                    // The list is rebuilt with the same ordering and placeholder
                                    // as in OnResume, so the index found here matches the
                                    // adapter's positions.
                                    var data = operation.Responses.OrderBy(m => m.Sort).Select(m => new SpinnerItem() { Id = m.Id.ToString(), Text = m.Description }).ToList();
                                    data.Insert(0, new SpinnerItem() { Id = "0", Text = "Vælg" });

                                    var index = data.IndexOf(data.FirstOrDefault(m => m.Id == operation.ResponseId.Value.ToString()));
                                    spinner.SetSelection(index);
                                }

                                // The toast is shown only on the failure path, after the selection
                                // has been put back.
                                Toast.MakeText(this, Resource.String.taskExecute_message_save_operationResponse, ToastLength.Short).Show();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on its own thread until OnDestroy clears _updateTimer. The timer view is looked up
        /// once and updated through RunOnUiThread.
        /// </summary>
        private void UpdateTimerUI()
        {
            TextView timer = FindViewById<TextView>(Resource.Id.taskExecute_bottomBar_tv_timer);
            while (_updateTimer)
            {
                // Sleeps first, so the first tick comes one second after the loop starts.
                System.Threading.Thread.Sleep(1000);
                RunOnUiThread(() =>
                {
                    var ts = DateTime.Now.Subtract(AppCode.DataManager.ExecuteStartTime);
                    timer.Text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
                });

                if (_lastSendTimeToServer > new DateTime())
                {
                    // Posts once at least a minute has passed. Each post sends the whole span from
                    // ExecuteStartTime to now under the same Guid. A session started at 10:00
                    // posts about 10:00–10:01, then 10:00–10:02, and so on.
                    if (_lastSendTimeToServer < DateTime.Now.AddMinutes(-1))
                    {
                        try
                        {
                            if (!QuavizaApi.Instance.RegisterTimeUsed(AppCode.DataManager.Token,
                                AppCode.DataManager.ExecuteTaskId,
                                AppCode.DataManager.ExecuteStartTime,
                                DateTime.Now,
                                AppCode.DataManager.Guid.Value))
                            {
                                RunOnUiThread(() =>
                                {
                                    Toast.MakeText(this, Resource.String.general_errorSaveToServer, ToastLength.Short).Show();
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            RunOnUiThread(() =>
                            {
                                Toast.MakeText(this, ex.Message, ToastLength.Short).Show();
                            });
                        }

                        // Set after success or failure alike, so a failed post is retried only
                        // after another minute.
                        _lastSendTimeToServer = DateTime.Now;
                    }
                }
            }
        }

        protected override void OnDestroy()
        {
            // The loop notices the cleared flag at its next check, up to a second (plus any
            // request in progress) after destruction.
            _updateTimer = false;
            base.OnDestroy();
        }
    }
}
