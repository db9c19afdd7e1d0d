/*
 * Builds a gas report form, loads a stored report into it when asked, and sends the filled form
 * through the shared API instance on save. OnCreate fills the option spinners from string arrays
 * and wires six appliance sections that toggles show or hide. OnResume copies customer data into
 * empty fields. A measuring button records its section in _deviceNo and starts a worker thread
 * that connects through the Brsp object in DataManager and writes a request. The reply arrives
 * through a callback, is parsed by the API, and fills that section's gas fields, while a static
 * busy flag and a 15-second timer hold off overlapping readings.
 */
using System;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using JalsaBex.AppCode;

namespace JalsaBex
{
    /// <summary>
    /// The form's state lives in the inflated views, and _deviceNo is the only instance field. The
    /// reading state sits in static fields and in DataManager, so every instance of this activity
    /// shares it.
    /// </summary>
    [Activity(Label = "CreateGasReportActivity")]
    public class CreateGasReportActivity : BaseActivity
    {
        /// <summary>
        /// Section number of the last read button pressed, from 1 to 6, in the order the six
        /// buttons are tested in MeasuringButton_Click. It is written on the UI thread before the
        /// worker starts and read only when a reply arrives, so the reply fills whichever section
        /// it names at that moment. The default 0 matches no case, and then no field is filled.
        /// </summary>
        private int _deviceNo;

        /// <summary>
        /// Inflates the layout and wires every control before it may load a stored report. The
        /// order matters because InitGasReport selects spinner items by searching the adapters set
        /// here. Run before the adapters exist, that search finds a null adapter and selects
        /// nothing.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The layout must contain every id looked up below. FindViewById returns null for a
            // missing id, and the member access that follows each lookup would then throw.
            SetContentView(Resource.Layout.CreateGasReport);

            InitToolbar();

            // Each spinner is set up the same way: an adapter built from a string-array resource,
            // a compact view for the closed spinner and a dropdown view for the open list. The
            // saved report holds the item texts, so the array entries are the stored values.
            var spinner = (Spinner)FindViewById(Resource.Id.GasCylinderCountSpinner);
            // CreateFromResource yields a non-generic ArrayAdapter. SelectSpinnerItemByValue casts
            // to that type, so swapping in another adapter type would make reloading select
            // nothing.
            var adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.GasCylinderCountArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            // Cylinder type items are saved as text unchanged. The count spinner and both pressure
            // spinners go through GetSpinnerIntValue, so their arrays need entries that parse as
            // whole numbers, or the saved value is 0.
            spinner = (Spinner)FindViewById(Resource.Id.GasCylinderTypeSpinner);
            adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.GasCylinderTypeArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            // On reload, the stored pressure's ToString is matched against these items. A stored
            // 30, for example, selects only an item whose text is exactly "30".
            spinner = (Spinner)FindViewById(Resource.Id.DischargePressureSpinner);
            adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.DischargePressureArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            spinner = (Spinner)FindViewById(Resource.Id.ClosingPressureSpinner);
            adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.ClosingPressureArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            // The six manufacturer spinners below belong to the six appliance sections. Each one's
            // selected text becomes that appliance's Manufacturer on save.
            spinner = (Spinner)FindViewById(Resource.Id.AppliancesOvensAppliancesManufactorSpinner);
            adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.OvenAppliancesManufactorArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            spinner = (Spinner)FindViewById(Resource.Id.AppliancesCoHeatingSpinner);
            adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.AppliancesCoHeatingtArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            spinner = (Spinner)FindViewById(Resource.Id.GasStoveManufactorSpinner);
            adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.GasStoveManufactorArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            spinner = (Spinner)FindViewById(Resource.Id.HotPlateManufactorSpinner);
            adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.HotPlateManufactorArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            spinner = (Spinner)FindViewById(Resource.Id.GasAppliancesManufactorSpinner);
            adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.GasAppliancesManufactorArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            // This spinner is filled from the same array as the co-heating spinner, so both offer
            // the same entries.
            spinner = (Spinner)FindViewById(Resource.Id.HeaterCooktopManufactorSpinner);
            adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.AppliancesCoHeatingtArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            // Each toggle shows its appliance section when checked and removes it when unchecked.
            // Unlike Invisible, Gone also frees the space the section took. Click fires only on
            // user taps, not when Checked is set in code, so OnResume repeats the show step for
            // toggles set by InitGasReport.
            var toggleBtn = (ToggleButton)FindViewById(Resource.Id.OvenAppliancesToggleButton);
            toggleBtn.Click += (o, e) =>
            {
                // The toggle has already flipped when Click runs, so Checked read from the sender
                // is the new state.
                if (((ToggleButton)o).Checked)
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.OvenAppliancesLayout);
                    linearLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.OvenAppliancesLayout);
                    linearLayout.Visibility = ViewStates.Gone;
                }
            };

            // The same show and hide rule, for the co-heating section.
            toggleBtn = (ToggleButton)FindViewById(Resource.Id.AppliancesCoHeatingToggleButton);
            toggleBtn.Click += (o, e) =>
            {
                if (((ToggleButton)o).Checked)
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.CoHeatingLayout);
                    linearLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.CoHeatingLayout);
                    linearLayout.Visibility = ViewStates.Gone;
                }
            };

            // The same rule, for the gas stove section.
            toggleBtn = (ToggleButton)FindViewById(Resource.Id.GasStoveToggleButton);
            toggleBtn.Click += (o, e) =>
            {
                if (((ToggleButton)o).Checked)
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.GasStoveLayout);
                    linearLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.GasStoveLayout);
                    linearLayout.Visibility = ViewStates.Gone;
                }
            };

            // The same rule, for the hot plate section.
            toggleBtn = (ToggleButton)FindViewById(Resource.Id.HotPlateToggleButton);
            toggleBtn.Click += (o, e) =>
            {
                if (((ToggleButton)o).Checked)
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.HotPlateLayout);
                    linearLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.HotPlateLayout);
                    linearLayout.Visibility = ViewStates.Gone;
                }
            };

            // The same rule, for the gas appliances section, which the save step stores as the
            // WaterHeater type.
            toggleBtn = (ToggleButton)FindViewById(Resource.Id.GasAppliancesToggleButton);
            toggleBtn.Click += (o, e) =>
            {
                if (((ToggleButton)o).Checked)
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.GasAppliancesLayout);
                    linearLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.GasAppliancesLayout);
                    linearLayout.Visibility = ViewStates.Gone;
                }
            };

            // The same rule, for the heater with cooktop section.
            toggleBtn = (ToggleButton)FindViewById(Resource.Id.HeaterWithCooktopToggleButton);
            toggleBtn.Click += (o, e) =>
            {
                if (((ToggleButton)o).Checked)
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.HeaterWithCooktopLayout);
                    linearLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    var linearLayout = (LinearLayout)FindViewById(Resource.Id.HeaterWithCooktopLayout);
                    linearLayout.Visibility = ViewStates.Gone;
                }
            };

            // All six read buttons share one handler. It tells them apart by the sender's Id and
            // records the section in _deviceNo.
            var measuringButton = (Button)FindViewById(Resource.Id.AppliancesOvensReadDateButton);
            measuringButton.Click += MeasuringButton_Click;
            measuringButton = (Button)FindViewById(Resource.Id.AppliancesCoHeatingReadDateButton);
            measuringButton.Click += MeasuringButton_Click;
            measuringButton = (Button)FindViewById(Resource.Id.GasStoveReadDateButton);
            measuringButton.Click += MeasuringButton_Click;
            measuringButton = (Button)FindViewById(Resource.Id.HotPlateReadDateButton);
            measuringButton.Click += MeasuringButton_Click;
            measuringButton = (Button)FindViewById(Resource.Id.GasAppliancesReadDateButton);
            measuringButton.Click += MeasuringButton_Click;
            measuringButton = (Button)FindViewById(Resource.Id.HeaterWithCooktopReadDateButton);
            measuringButton.Click += MeasuringButton_Click;

            // Save collects the whole form, including only the toggled-on appliance sections. It
            // finishes the activity only when the API accepts the report.
            var saveButton = (Button)FindViewById(Resource.Id.CreateGasReport_SaveButton);
            saveButton.Click += SaveButton_Click;

            // Cancel asks for confirmation before closing the form without saving.
            var cancelButton = (Button)FindViewById(Resource.Id.CreateGasReport_CancelButton);
            cancelButton.Click += CancelButton_Click;


            // ReloadGasReport is a one-shot flag in DataManager. When it is set, the stored report
            // for ExecuteTaskId is loaded and the flag is cleared, so each setting of the flag
            // causes exactly one load.
            if (DataManager.ReloadGasReport)
            {
                this.InitGasReport(DataManager.ExecuteTaskId);
                DataManager.ReloadGasReport = false;
            }
        }

        /// <summary>
        /// Runs after OnCreate and again after every return from another activity, such as the
        /// Bluetooth device picker that ReadDataFromDevice may start.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // Customer fields are filled only while a task with a customer is current. Task.Job
            // must be non-null whenever Task is set, because it is dereferenced without a check.
            if (DataManager.Task != null && DataManager.Task.Job.Customer != null)
            {
                var customerNameEditText = FindViewById<EditText>(Resource.Id.CreateGasReport_CustomerName_EditText);
                // Each field is filled only while it is empty, so text typed by the user survives
                // every later resume. A field the user cleared is refilled from the customer
                // record on the next resume.
                if (string.IsNullOrEmpty(customerNameEditText.Text))
                {
                    customerNameEditText.Text = DataManager.Task.Job.Customer.Name;
                }
                var addressEditText = FindViewById<EditText>(Resource.Id.CreateGasReport_CustomerStreet_EditText);
                if (string.IsNullOrEmpty(addressEditText.Text))
                {
                    addressEditText.Text = DataManager.Task.Job.Customer.Address;
                }
                var phoneNoEditText = FindViewById<EditText>(Resource.Id.CreateGasReport_CustomerPhoneNo_EditText);
                if (string.IsNullOrEmpty(phoneNoEditText.Text))
                {
                    phoneNoEditText.Text = DataManager.Task.Job.Customer.PhoneNo;
                }
                var postalCodeCityEditText = FindViewById<EditText>(Resource.Id.CreateGasReport_CustomerZipCity_EditText);
                if (string.IsNullOrEmpty(postalCodeCityEditText.Text))
                {
                    postalCodeCityEditText.Text = DataManager.Task.Job.Customer.PostalCodeCity;
                }
            }

            // Re-applies visibility for every checked toggle, which covers toggles checked in code
            // by InitGasReport. This pass only shows sections and never hides one, so an unchecked
            // toggle keeps whatever the layout or its Click handler set.
            var toggleBtn = (ToggleButton)FindViewById(Resource.Id.OvenAppliancesToggleButton);
            if (toggleBtn.Checked)
            {
                var linearLayout = (LinearLayout)FindViewById(Resource.Id.OvenAppliancesLayout);
                linearLayout.Visibility = ViewStates.Visible;
            }
            toggleBtn = (ToggleButton)FindViewById(Resource.Id.AppliancesCoHeatingToggleButton);
            if (toggleBtn.Checked)
            {
                var linearLayout = (LinearLayout)FindViewById(Resource.Id.CoHeatingLayout);
                linearLayout.Visibility = ViewStates.Visible;
            }
            toggleBtn = (ToggleButton)FindViewById(Resource.Id.GasStoveToggleButton);
            if (toggleBtn.Checked)
            {
                var linearLayout = (LinearLayout)FindViewById(Resource.Id.GasStoveLayout);
                linearLayout.Visibility = ViewStates.Visible;
            }
            toggleBtn = (ToggleButton)FindViewById(Resource.Id.HotPlateToggleButton);
            if (toggleBtn.Checked)
            {
                var linearLayout = (LinearLayout)FindViewById(Resource.Id.HotPlateLayout);
                linearLayout.Visibility = ViewStates.Visible;
            }
            toggleBtn = (ToggleButton)FindViewById(Resource.Id.GasAppliancesToggleButton);
            if (toggleBtn.Checked)
            {
                var linearLayout = (LinearLayout)FindViewById(Resource.Id.GasAppliancesLayout);
                linearLayout.Visibility = ViewStates.Visible;
            }
            toggleBtn = (ToggleButton)FindViewById(Resource.Id.HeaterWithCooktopToggleButton);
            if (toggleBtn.Checked)
            {
                var linearLayout = (LinearLayout)FindViewById(Resource.Id.HeaterWithCooktopLayout);
                linearLayout.Visibility = ViewStates.Visible;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The callback was built with this activity, and its DataReceived handler points here.
            // Clearing it makes the next reading build a fresh callback and a fresh Brsp bound to
            // the new instance.
            DataManager.DeviceBrspCallback = null;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // A two-button confirmation dialog. Nothing is saved on either path.
            var alert = new AlertDialog.Builder(this);
            alert.SetTitle(this.Resources.GetString(Resource.String.Cancel));
            alert.SetMessage(this.Resources.GetString(Resource.String.CancelGasReportConfirm));
            // The confirming button reuses the Cancel text and finishes the activity, which
            // discards everything entered.
            alert.SetPositiveButton(this.Resources.GetString(Resource.String.Cancel), (senderAlert, args) =>
            {
                this.Finish();
            });
            // The empty handler still closes the dialog, because AlertDialog dismisses itself on
            // any button, and the form stays as it was.
            alert.SetNegativeButton(this.Resources.GetString(Resource.String.No), (senderAlert, args) =>
            {

            });

            Dialog dialog = alert.Create();
            dialog.Show();
        }

        /// <summary>
        /// Back does not call the base implementation, so it only hides the soft keyboard and never
        /// closes the activity. The form is left through the cancel dialog or a successful save.
        /// </summary>
        public override void OnBackPressed()
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            // CurrentFocus is null when no view has focus. The ?. then passes a null window token
            // instead of throwing.
            imm.HideSoftInputFromWindow(CurrentFocus?.WindowToken, HideSoftInputFlags.NotAlways);
        }

        /// <summary>
        /// Serialises RestartBluetoothAdapter, which can run on the reading worker and on a
        /// separate restart thread.
        /// </summary>
        private static object _bluetoothLock = new object();
        /// <summary>
        /// Held by ReadDataFromDevice for the whole setup, connect and request step. Being static,
        /// it is shared by all instances.
        /// </summary>
        private static object _deviceLock = new object();

        /// <summary>
        /// Set by a measuring tap. Cleared by the reply handler, by the timer, or by a reading that
        /// ends before any request is written.
        /// </summary>
        private static bool _performingDeviceReading = false;
        /// <summary>
        /// The one-shot timeout for the pending reading, or null when none is pending.
        /// MeasuringButton_Click creates it, and whichever path ends the reading first stops it and
        /// sets it to null.
        /// </summary>
        private static System.Timers.Timer _performingDeviceReadingTimer = null;
        /// <summary>
        /// Guards creating, stopping and clearing the timer. These happen on the UI thread, on a
        /// thread-pool thread and on the thread that delivers device data.
        /// </summary>
        private static object _timerLock = new object();

        /// <summary>
        /// Loads the stored report for a task and copies its fields into the form. When the API
        /// returns null, the form keeps its defaults. Plain bool flags always check either the OK
        /// or the not-OK button. Nullable flags check neither when null, which matches how IsOk and
        /// IsOkOrNull read them back on save.
        /// </summary>
        private void InitGasReport(int taskId)
        {
            // Fetched synchronously inside OnCreate, with the token held in DataManager.
            var gasReport = MiteBex.QuavizaApi.Instance.GetGasReport(DataManager.Token, taskId);

            if (gasReport != null)
            {
                // Numbers are matched as text, so a count of 2 selects the item whose text is "2".
                // With no match, the spinner stays on its first item.
                this.SelectSpinnerItemByValue(FindViewById<Spinner>(Resource.Id.GasCylinderCountSpinner), gasReport.GasCylinderCount.ToString());
                // The cylinder type is compared as stored. A null type matches no item.
                this.SelectSpinnerItemByValue(FindViewById<Spinner>(Resource.Id.GasCylinderTypeSpinner), gasReport.GasCylinderType);
                (FindViewById<EditText>(Resource.Id.GasTank_EditText)).Text = gasReport.GasTank;
                (FindViewById<EditText>(Resource.Id.GasTankType_EditText)).Text = gasReport.GasTankType;

                // A false value checks the not-OK button. A report saved with neither button
                // chosen was stored as false by IsOk, so it comes back with not-OK selected.
                if (gasReport.IsGasCylinderCompartmentOk)
                {
                    FindViewById<RadioButton>(Resource.Id.GasCylinderCompartmentOkRadioButton).Checked = true;
                }
                else
                {
                    FindViewById<RadioButton>(Resource.Id.GasCylinderCompartmentNoOkRadioButton).Checked = true;
                }

                if (gasReport.IsRegulaterOrSwitchOk)
                {
                    FindViewById<RadioButton>(Resource.Id.RegulatorOrSwitchOkRadioButton).Checked = true;
                }
                else
                {
                    FindViewById<RadioButton>(Resource.Id.RegulatorOrSwitchNoOkRadioButton).Checked = true;
                }

                // Both pressures are selected by the same text match as the cylinder count.
                this.SelectSpinnerItemByValue(FindViewById<Spinner>(Resource.Id.DischargePressureSpinner), gasReport.DischargePressure.ToString());
                this.SelectSpinnerItemByValue(FindViewById<Spinner>(Resource.Id.ClosingPressureSpinner), gasReport.ClosingPressure.ToString());

                if (gasReport.IsRegulatorHoseOk)
                {
                    FindViewById<RadioButton>(Resource.Id.RegulatorHoseOkRadioButton).Checked = true;
                }
                else
                {
                    FindViewById<RadioButton>(Resource.Id.RegulatorHoseNoOkRadioButton).Checked = true;
                }

                (FindViewById<EditText>(Resource.Id.SupplyComment_EditText)).Text = gasReport.SupplyComment;

                if (gasReport.IsPipeApplianceConnectionsOk)
                {
                    FindViewById<RadioButton>(Resource.Id.PipeApplianceConnectionsOkRadioButton).Checked = true;
                }
                else
                {
                    FindViewById<RadioButton>(Resource.Id.PipeApplianceConnectionsNoOkRadioButton).Checked = true;
                }

                if (gasReport.IsApplianceValvesOk)
                {
                    FindViewById<RadioButton>(Resource.Id.ApplianceValvesOkRadioButton).Checked = true;
                }
                else
                {
                    FindViewById<RadioButton>(Resource.Id.ApplianceValvesNoOkRadioButton).Checked = true;
                }

                if (gasReport.IsTightness150mbarOk)
                {
                    FindViewById<RadioButton>(Resource.Id.Tightness150mbarOkRadioButton).Checked = true;
                }
                else
                {
                    FindViewById<RadioButton>(Resource.Id.Tightness150mbarNoOkRadioButton).Checked = true;
                }

                (FindViewById<EditText>(Resource.Id.PipesComment_EditText)).Text = gasReport.PipesComment;

                if (gasReport.IsAppliancesFreshAirVentsOk)
                {
                    FindViewById<RadioButton>(Resource.Id.AppliancesFreshAirVentOkRadioButton).Checked = true;
                }
                else
                {
                    FindViewById<RadioButton>(Resource.Id.AppliancesFreshAirVentNoOkRadioButton).Checked = true;
                }

                // For a nullable flag, null leaves both buttons unchecked. This keeps the
                // unanswered state that IsOkOrNull produced on save.
                if (gasReport.IsGeneralFreshAirVentsOk.HasValue)
                {
                    if (gasReport.IsGeneralFreshAirVentsOk.Value)
                    {
                        FindViewById<RadioButton>(Resource.Id.GeneralFreshAirVentOkRadioButton).Checked = true;
                    }
                    else
                    {
                        FindViewById<RadioButton>(Resource.Id.GeneralFreshAirVentNoOkRadioButton).Checked = true;
                    }
                }

                (FindViewById<EditText>(Resource.Id.VentilationsComment_EditText)).Text = gasReport.VentilationsComment;


                // The same three-state handling as the general fresh-air vent.
                if (gasReport.IsAppliancesFunctionControlOk.HasValue)
                {
                    if (gasReport.IsAppliancesFunctionControlOk.Value)
                    {
                        FindViewById<RadioButton>(Resource.Id.AppliancesFunctionControlOkRadioButton).Checked = true;
                    }
                    else
                    {
                        FindViewById<RadioButton>(Resource.Id.AppliancesFunctionControlNoOkRadioButton).Checked = true;
                    }
                }

                // The same three-state handling, for the fridge vents.
                if (gasReport.IsVentsForFridgeOk.HasValue)
                {
                    if (gasReport.IsVentsForFridgeOk.Value)
                    {
                        FindViewById<RadioButton>(Resource.Id.VentsForFridgeOkRadioButton).Checked = true;
                    }
                    else
                    {
                        FindViewById<RadioButton>(Resource.Id.VentsForFridgeNoOkRadioButton).Checked = true;
                    }
                }

                // The same three-state handling, for the heater vents.
                if (gasReport.IsVentsForHeaterOk.HasValue)
                {
                    if (gasReport.IsVentsForHeaterOk.Value)
                    {
                        FindViewById<RadioButton>(Resource.Id.VentsForHeaterOkRadioButton).Checked = true;
                    }
                    else
                    {
                        FindViewById<RadioButton>(Resource.Id.VentsForHeaterNoOkRadioButton).Checked = true;
                    }
                }

                (FindViewById<EditText>(Resource.Id.AppliancesComment_EditText)).Text = gasReport.AppliancesComment;

                // The documentation flags are plain bools, so one of each pair is always checked.
                if (gasReport.IsUserGuideOk)
                {
                    FindViewById<RadioButton>(Resource.Id.UserGuideOkRadioButton).Checked = true;
                }
                else
                {
                    FindViewById<RadioButton>(Resource.Id.UserGuideNoOkRadioButton).Checked = true;
                }

                if (gasReport.IsApplianceGuidesOk)
                {
                    FindViewById<RadioButton>(Resource.Id.ApplianceGuidesOkRadioButton).Checked = true;
                }
                else
                {
                    FindViewById<RadioButton>(Resource.Id.ApplianceGuidesNoOkRadioButton).Checked = true;
                }

                if (gasReport.IsSecurityInstructionsOk)
                {
                    FindViewById<RadioButton>(Resource.Id.SecurityInstructionsOkRadioButton).Checked = true;
                }
                else
                {
                    FindViewById<RadioButton>(Resource.Id.SecurityInstructionsNoOkRadioButton).Checked = true;
                }

                (FindViewById<EditText>(Resource.Id.DocumentationComment_EditText)).Text = gasReport.DocumentationComment;
                (FindViewById<EditText>(Resource.Id.ErrorComment_EditText)).Text = gasReport.ResultErrorComment;
                (FindViewById<EditText>(Resource.Id.TodosComment_EditText)).Text = gasReport.ResultToDo;

                // Each appliance type maps to one section. Only the first appliance of a type is
                // shown, and later ones of the same type are ignored. Appliances must be non-null,
                // since Exists is called on it directly.
                if (gasReport.Appliances.Exists(m => m.Type == MiteBex.Model.GasApplianceTypes.Ovens))
                {
                    var appliance = gasReport.Appliances.First(m => m.Type == MiteBex.Model.GasApplianceTypes.Ovens);
                    // Checking the toggle in code raises no Click. The section becomes visible
                    // only when OnResume re-applies visibility after OnCreate.
                    FindViewById<ToggleButton>(Resource.Id.OvenAppliancesToggleButton).Checked = true;
                    // Manufacturer?.ToString() gives null for a missing manufacturer. Null matches
                    // no item, so the first entry stays selected.
                    SelectSpinnerItemByValue(FindViewById<Spinner>(Resource.Id.AppliancesOvensAppliancesManufactorSpinner), appliance.Manufacturer?.ToString());
                    (FindViewById<EditText>(Resource.Id.AppliancesOvensAppliancesModel_EditText)).Text = appliance.Model;

                    if (appliance.IsThermoFuseOk.HasValue)
                    {
                        if (appliance.IsThermoFuseOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesOvensThermoFuseOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesOvensThermoFuseNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsFlameStabilityOk.HasValue)
                    {
                        if (appliance.IsFlameStabilityOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesOvensFlameStabilityOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesOvensFlameStabilityNoOkRadioButton).Checked = true;
                        }
                    }

                    // A stored decimal is written back as its ToString in the current culture,
                    // without a unit. GetDecimalOrNull can parse that text again on save.
                    if (appliance.CombustionCo.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.AppliancesOvensCOLuft_EditText)).Text = appliance.CombustionCo.ToString();
                    }
                    if (appliance.CombustionCo2.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.AppliancesOvensCO2Luft_EditText)).Text = appliance.CombustionCo2.ToString();
                    }
                    if (appliance.CombustionCoCorrected.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.AppliancesOvensCORef_EditText)).Text = appliance.CombustionCoCorrected.ToString();
                    }

                    // Cleaned and certificate are nullable, so an unanswered value leaves both
                    // buttons unchecked.
                    if (appliance.IsCleaned.HasValue)
                    {
                        if (appliance.IsCleaned.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesOvensIsCleanedOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesOvensIsCleanedNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsCertificatePresent.HasValue)
                    {
                        if (appliance.IsCertificatePresent.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesOvensCertificateOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesOvensCertificateNoOkRadioButton).Checked = true;
                        }
                    }

                    (FindViewById<EditText>(Resource.Id.AppliancesOvensRawMeasureComment_EditText)).Text = appliance.RawMeasureData;
                }

                // The co-heating section holds the CooktopHob type.
                if (gasReport.Appliances.Exists(m => m.Type == MiteBex.Model.GasApplianceTypes.CooktopHob))
                {
                    var appliance = gasReport.Appliances.First(m => m.Type == MiteBex.Model.GasApplianceTypes.CooktopHob);
                    FindViewById<ToggleButton>(Resource.Id.AppliancesCoHeatingToggleButton).Checked = true;
                    SelectSpinnerItemByValue(FindViewById<Spinner>(Resource.Id.AppliancesCoHeatingSpinner), appliance.Manufacturer?.ToString());
                    (FindViewById<EditText>(Resource.Id.AppliancesCoHeatingModel_EditText)).Text = appliance.Model;

                    if (appliance.IsThermoFuseOk.HasValue)
                    {
                        if (appliance.IsThermoFuseOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesCoHeatingThermoFuseOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesCoHeatingThermoFuseNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsFlameStabilityOk.HasValue)
                    {
                        if (appliance.IsFlameStabilityOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesCoHeatingFlameStabilityOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesCoHeatingFlameStabilityNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.CombustionCo.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.AppliancesCoHeatingCOLuft_EditText)).Text = appliance.CombustionCo.ToString();
                    }
                    if (appliance.CombustionCo2.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.AppliancesCoHeatingCO2Luft_EditText)).Text = appliance.CombustionCo2.ToString();
                    }
                    if (appliance.CombustionCoCorrected.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.AppliancesCoHeatingCORef_EditText)).Text = appliance.CombustionCoCorrected.ToString();
                    }

                    if (appliance.IsCleaned.HasValue)
                    {
                        if (appliance.IsCleaned.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesCoHeatingIsCleanedOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesCoHeatingIsCleanedNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsCertificatePresent.HasValue)
                    {
                        if (appliance.IsCertificatePresent.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesCoHeatingCertificateOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.AppliancesCoHeatingCertificateNoOkRadioButton).Checked = true;
                        }
                    }

                    (FindViewById<EditText>(Resource.Id.AppliancesCoHeatingRawMeasureComment_EditText)).Text = appliance.RawMeasureData;
                }

                // The gas stove section holds the GasCookingEquipment type.
                if (gasReport.Appliances.Exists(m => m.Type == MiteBex.Model.GasApplianceTypes.GasCookingEquipment))
                {
                    var appliance = gasReport.Appliances.First(m => m.Type == MiteBex.Model.GasApplianceTypes.GasCookingEquipment);
                    FindViewById<ToggleButton>(Resource.Id.GasStoveToggleButton).Checked = true;
                    SelectSpinnerItemByValue(FindViewById<Spinner>(Resource.Id.GasStoveManufactorSpinner), appliance.Manufacturer?.ToString());
                    (FindViewById<EditText>(Resource.Id.GasStoveModel_EditText)).Text = appliance.Model;

                    if (appliance.IsThermoFuseOk.HasValue)
                    {
                        if (appliance.IsThermoFuseOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.GasStoveThermoFuseOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.GasStoveThermoFuseNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsFlameStabilityOk.HasValue)
                    {
                        if (appliance.IsFlameStabilityOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.GasStoveFlameStabilityOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.GasStoveFlameStabilityNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.CombustionCo.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.GasStoveCOLuft_EditText)).Text = appliance.CombustionCo.ToString();
                    }
                    if (appliance.CombustionCo2.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.GasStoveCO2Luft_EditText)).Text = appliance.CombustionCo2.ToString();
                    }
                    if (appliance.CombustionCoCorrected.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.GasStoveCORef_EditText)).Text = appliance.CombustionCoCorrected.ToString();
                    }

                    if (appliance.IsCleaned.HasValue)
                    {
                        if (appliance.IsCleaned.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.GasStoveIsCleanedOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.GasStoveIsCleanedNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsCertificatePresent.HasValue)
                    {
                        if (appliance.IsCertificatePresent.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.GasStoveCertificateOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.GasStoveCertificateNoOkRadioButton).Checked = true;
                        }
                    }

                    (FindViewById<EditText>(Resource.Id.GasStoveRawMeasureComment_EditText)).Text = appliance.RawMeasureData;
                }

                // The hot plate section holds the HotPlate type.
                if (gasReport.Appliances.Exists(m => m.Type == MiteBex.Model.GasApplianceTypes.HotPlate))
                {
                    var appliance = gasReport.Appliances.First(m => m.Type == MiteBex.Model.GasApplianceTypes.HotPlate);
                    FindViewById<ToggleButton>(Resource.Id.HotPlateToggleButton).Checked = true;
                    SelectSpinnerItemByValue(FindViewById<Spinner>(Resource.Id.HotPlateManufactorSpinner), appliance.Manufacturer?.ToString());
                    (FindViewById<EditText>(Resource.Id.HotPlateModel_EditText)).Text = appliance.Model;

                    if (appliance.IsThermoFuseOk.HasValue)
                    {
                        if (appliance.IsThermoFuseOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.HotPlateThermoFuseOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.HotPlateThermoFuseNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsFlameStabilityOk.HasValue)
                    {
                        if (appliance.IsFlameStabilityOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.HotPlateFlameStabilityOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.HotPlateFlameStabilityNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.CombustionCo.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.HotPlateCOLuft_EditText)).Text = appliance.CombustionCo.ToString();
                    }
                    if (appliance.CombustionCo2.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.HotPlateCO2Luft_EditText)).Text = appliance.CombustionCo2.ToString();
                    }
                    if (appliance.CombustionCoCorrected.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.HotPlateCORef_EditText)).Text = appliance.CombustionCoCorrected.ToString();
                    }

                    if (appliance.IsCleaned.HasValue)
                    {
                        if (appliance.IsCleaned.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.HotPlateIsCleanedOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.HotPlateIsCleanedNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsCertificatePresent.HasValue)
                    {
                        if (appliance.IsCertificatePresent.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.HotPlateCertificateOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.HotPlateCertificateNoOkRadioButton).Checked = true;
                        }
                    }

                    (FindViewById<EditText>(Resource.Id.HotPlateRawMeasureComment_EditText)).Text = appliance.RawMeasureData;
                }

                // The gas appliances section holds the WaterHeater type.
                if (gasReport.Appliances.Exists(m => m.Type == MiteBex.Model.GasApplianceTypes.WaterHeater))
                {
                    var appliance = gasReport.Appliances.First(m => m.Type == MiteBex.Model.GasApplianceTypes.WaterHeater);
                    FindViewById<ToggleButton>(Resource.Id.GasAppliancesToggleButton).Checked = true;
                    SelectSpinnerItemByValue(FindViewById<Spinner>(Resource.Id.GasAppliancesManufactorSpinner), appliance.Manufacturer?.ToString());
                    (FindViewById<EditText>(Resource.Id.GasAppliancesModel_EditText)).Text = appliance.Model;

                    if (appliance.IsThermoFuseOk.HasValue)
                    {
                        if (appliance.IsThermoFuseOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.GasAppliancesThermoFuseOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.GasAppliancesThermoFuseNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsFlameStabilityOk.HasValue)
                    {
                        if (appliance.IsFlameStabilityOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.GasAppliancesFlameStabilityOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.GasAppliancesFlameStabilityNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.CombustionCo.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.GasAppliancesCOLuft_EditText)).Text = appliance.CombustionCo.ToString();
                    }
                    if (appliance.CombustionCo2.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.GasAppliancesCO2Luft_EditText)).Text = appliance.CombustionCo2.ToString();
                    }
                    if (appliance.CombustionCoCorrected.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.GasAppliancesCORef_EditText)).Text = appliance.CombustionCoCorrected.ToString();
                    }

                    if (appliance.IsCleaned.HasValue)
                    {
                        if (appliance.IsCleaned.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.GasAppliancesIsCleanedOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.GasAppliancesIsCleanedNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsCertificatePresent.HasValue)
                    {
                        if (appliance.IsCertificatePresent.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.GasAppliancesCertificateOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.GasAppliancesCertificateNoOkRadioButton).Checked = true;
                        }
                    }

                    (FindViewById<EditText>(Resource.Id.GasAppliancesRawMeasureComment_EditText)).Text = appliance.RawMeasureData;
                }

                // The heater with cooktop section holds the HeaterCooktop type.
                if (gasReport.Appliances.Exists(m => m.Type == MiteBex.Model.GasApplianceTypes.HeaterCooktop))
                {
                    var appliance = gasReport.Appliances.First(m => m.Type == MiteBex.Model.GasApplianceTypes.HeaterCooktop);
                    FindViewById<ToggleButton>(Resource.Id.HeaterWithCooktopToggleButton).Checked = true;
                    SelectSpinnerItemByValue(FindViewById<Spinner>(Resource.Id.HeaterCooktopManufactorSpinner), appliance.Manufacturer?.ToString());
                    (FindViewById<EditText>(Resource.Id.HeaterCooktopModel_EditText)).Text = appliance.Model;

                    if (appliance.IsThermoFuseOk.HasValue)
                    {
                        if (appliance.IsThermoFuseOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.HeaterCooktopThermoFuseOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.HeaterCooktopThermoFuseNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsFlameStabilityOk.HasValue)
                    {
                        if (appliance.IsFlameStabilityOk.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.HeaterCooktopFlameStabilityOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.HeaterCooktopFlameStabilityNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.CombustionCo.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.HeaterCooktopCOLuft_EditText)).Text = appliance.CombustionCo.ToString();
                    }
                    if (appliance.CombustionCo2.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.HeaterCooktopCO2Luft_EditText)).Text = appliance.CombustionCo2.ToString();
                    }
                    if (appliance.CombustionCoCorrected.HasValue)
                    {
                        (FindViewById<EditText>(Resource.Id.HeaterCooktopCORef_EditText)).Text = appliance.CombustionCoCorrected.ToString();
                    }

                    if (appliance.IsCleaned.HasValue)
                    {
                        if (appliance.IsCleaned.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.HeaterCooktopIsCleanedOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.HeaterCooktopIsCleanedNoOkRadioButton).Checked = true;
                        }
                    }

                    if (appliance.IsCertificatePresent.HasValue)
                    {
                        if (appliance.IsCertificatePresent.Value)
                        {
                            FindViewById<RadioButton>(Resource.Id.HeaterCooktopCertificateOkRadioButton).Checked = true;
                        }
                        else
                        {
                            FindViewById<RadioButton>(Resource.Id.HeaterCooktopCertificateNoOkRadioButton).Checked = true;
                        }
                    }

                    (FindViewById<EditText>(Resource.Id.HeaterCooktopRawMeasureComment_EditText)).Text = appliance.RawMeasureData;
                }
            }
        }

        /// <summary>
        /// Selects the first item whose text equals the value exactly, with case counting. A null
        /// value or no match leaves the selection unchanged. The adapter must be a non-generic
        /// ArrayAdapter. Any other type makes the cast throw, and the empty catch swallows that
        /// like every other exception, so a failed selection is never reported.
        /// </summary>
        public void SelectSpinnerItemByValue(Spinner spnr, string value)
        {
            try
            {
                ArrayAdapter myAdap = (ArrayAdapter)spnr.Adapter;
                if (myAdap != null)
                {
                    // A linear scan that stops at the first match, so duplicate entries resolve to
                    // the earliest position.
                    for (int position = 0; position < myAdap.Count; position++)
                    {
                        // GetItem returns a Java object, and its ToString gives the item's display
                        // text.
                        if (myAdap.GetItem(position).ToString() == value)
                        {
                            spnr.SetSelection(position);
                            break;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds a new report object on every save rather than changing a loaded one. The link to
        /// the job comes from DataManager.JobId and ExecuteTaskId, the same task id InitGasReport
        /// loads by. Only sections whose toggle is on become appliances, so values typed into a
        /// hidden section are dropped.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            MiteBex.Model.GasReport gasReport = new MiteBex.Model.GasReport();
            gasReport.WorkShopOrderId = DataManager.JobId;
            gasReport.WorkShopOrderJobTimesId = DataManager.ExecuteTaskId;
            // Both dates come from separate DateTime.Now reads in device local time.
            gasReport.LastUpdateDate = DateTime.Now;
            gasReport.CreateDate = DateTime.Now;
            // Seq and CustomerId are fixed at -1 here and are not read from the form.
            gasReport.Seq = -1;
            // DealerId comes from the logged-in employee in DataManager, so Employee must be
            // non-null.
            gasReport.DealerId = DataManager.Employee.ResellerId;
            gasReport.CustomerId = -1;

            // The count and both pressures go through GetSpinnerIntValue, so a non-numeric
            // selection saves as 0.
            gasReport.GasCylinderCount = GetSpinnerIntValue(Resource.Id.GasCylinderCountSpinner);
            gasReport.GasCylinderType = GetSpinnerValue(Resource.Id.GasCylinderTypeSpinner);
            gasReport.GasTank = (FindViewById<EditText>(Resource.Id.GasTank_EditText)).Text;
            gasReport.GasTankType = (FindViewById<EditText>(Resource.Id.GasTankType_EditText)).Text;
            // IsOk turns "neither chosen" into false, so these checks never save as unanswered.
            gasReport.IsGasCylinderCompartmentOk = IsOk(Resource.Id.GasCylinderCompartmentOkRadioButton, Resource.Id.GasCylinderCompartmentNoOkRadioButton);
            gasReport.IsRegulaterOrSwitchOk = IsOk(Resource.Id.RegulatorOrSwitchOkRadioButton, Resource.Id.RegulatorOrSwitchNoOkRadioButton);
            gasReport.DischargePressure = GetSpinnerIntValue(Resource.Id.DischargePressureSpinner);
            gasReport.ClosingPressure = GetSpinnerIntValue(Resource.Id.ClosingPressureSpinner);
            gasReport.IsRegulatorHoseOk = IsOk(Resource.Id.RegulatorHoseOkRadioButton, Resource.Id.RegulatorHoseNoOkRadioButton);
            gasReport.SupplyComment = (FindViewById<EditText>(Resource.Id.SupplyComment_EditText)).Text;
            gasReport.IsPipeApplianceConnectionsOk = IsOk(Resource.Id.PipeApplianceConnectionsOkRadioButton, Resource.Id.PipeApplianceConnectionsNoOkRadioButton);
            gasReport.IsApplianceValvesOk = IsOk(Resource.Id.ApplianceValvesOkRadioButton, Resource.Id.ApplianceValvesNoOkRadioButton);
            gasReport.IsTightness150mbarOk = IsOk(Resource.Id.Tightness150mbarOkRadioButton, Resource.Id.Tightness150mbarNoOkRadioButton);
            gasReport.PipesComment = (FindViewById<EditText>(Resource.Id.PipesComment_EditText)).Text;
            gasReport.IsAppliancesFreshAirVentsOk = IsOk(Resource.Id.AppliancesFreshAirVentOkRadioButton, Resource.Id.AppliancesFreshAirVentNoOkRadioButton);
            // IsOkOrNull keeps three states: true, false, or null when neither button is checked.
            gasReport.IsGeneralFreshAirVentsOk = IsOkOrNull(Resource.Id.GeneralFreshAirVentOkRadioButton, Resource.Id.GeneralFreshAirVentNoOkRadioButton);
            gasReport.VentilationsComment = (FindViewById<EditText>(Resource.Id.VentilationsComment_EditText)).Text;
            gasReport.IsAppliancesFunctionControlOk = IsOkOrNull(Resource.Id.AppliancesFunctionControlOkRadioButton, Resource.Id.AppliancesFunctionControlNoOkRadioButton);
            gasReport.IsVentsForFridgeOk = IsOkOrNull(Resource.Id.VentsForFridgeOkRadioButton, Resource.Id.VentsForFridgeNoOkRadioButton);
            gasReport.IsVentsForHeaterOk = IsOkOrNull(Resource.Id.VentsForHeaterOkRadioButton, Resource.Id.VentsForHeaterNoOkRadioButton);
            gasReport.AppliancesComment = (FindViewById<EditText>(Resource.Id.AppliancesComment_EditText)).Text;
            gasReport.IsUserGuideOk = IsOk(Resource.Id.UserGuideOkRadioButton, Resource.Id.UserGuideNoOkRadioButton);
            gasReport.IsApplianceGuidesOk = IsOk(Resource.Id.ApplianceGuidesOkRadioButton, Resource.Id.ApplianceGuidesNoOkRadioButton);
            gasReport.IsSecurityInstructionsOk = IsOk(Resource.Id.SecurityInstructionsOkRadioButton, Resource.Id.SecurityInstructionsNoOkRadioButton);
            gasReport.DocumentationComment = (FindViewById<EditText>(Resource.Id.DocumentationComment_EditText)).Text;
            gasReport.ResultErrorComment = (FindViewById<EditText>(Resource.Id.ErrorComment_EditText)).Text;
            gasReport.ResultToDo = (FindViewById<EditText>(Resource.Id.TodosComment_EditText)).Text;

            // Each appliance block follows one pattern. It takes the type from its section, then
            // manufacturer text, model text, two nullable checks, three gas values through
            // GetDecimalOrNull, two more nullable checks and the raw device text.
            if (ToggleOn(Resource.Id.OvenAppliancesToggleButton))
            {
                MiteBex.Model.GasReportAppliance appliance = new MiteBex.Model.GasReportAppliance();
                appliance.Type = MiteBex.Model.GasApplianceTypes.Ovens;
                appliance.Manufacturer = GetSpinnerValue(Resource.Id.AppliancesOvensAppliancesManufactorSpinner);
                appliance.Model = (FindViewById<EditText>(Resource.Id.AppliancesOvensAppliancesModel_EditText)).Text;
                appliance.IsThermoFuseOk = IsOkOrNull(Resource.Id.AppliancesOvensThermoFuseOkRadioButton, Resource.Id.AppliancesOvensThermoFuseNoOkRadioButton);
                appliance.IsFlameStabilityOk = IsOkOrNull(Resource.Id.AppliancesOvensFlameStabilityOkRadioButton, Resource.Id.AppliancesOvensFlameStabilityNoOkRadioButton);
                // These fields may hold the value and unit text that a device reading put there.
                // GetDecimalOrNull keeps only digits and separators, so the unit is dropped as
                // long as it contains none of those.
                appliance.CombustionCo = GetDecimalOrNull(Resource.Id.AppliancesOvensCOLuft_EditText);
                appliance.CombustionCo2 = GetDecimalOrNull(Resource.Id.AppliancesOvensCO2Luft_EditText);
                appliance.CombustionCoCorrected = GetDecimalOrNull(Resource.Id.AppliancesOvensCORef_EditText);
                appliance.IsCleaned = IsOkOrNull(Resource.Id.AppliancesOvensIsCleanedOkRadioButton, Resource.Id.AppliancesOvensIsCleanedNoOkRadioButton);
                appliance.IsCertificatePresent = IsOkOrNull(Resource.Id.AppliancesOvensCertificateOkRadioButton, Resource.Id.AppliancesOvensCertificateNoOkRadioButton);
                appliance.RawMeasureData = (FindViewById<EditText>(Resource.Id.AppliancesOvensRawMeasureComment_EditText)).Text;

                // Appliances must be created by the report's constructor, because it is added to
                // without a null check.
                gasReport.Appliances.Add(appliance);
            }

            // Co-heating becomes a CooktopHob appliance, the reverse of the mapping in
            // InitGasReport.
            if (ToggleOn(Resource.Id.AppliancesCoHeatingToggleButton))
            {
                MiteBex.Model.GasReportAppliance appliance = new MiteBex.Model.GasReportAppliance();
                appliance.Type = MiteBex.Model.GasApplianceTypes.CooktopHob;
                appliance.Manufacturer = GetSpinnerValue(Resource.Id.AppliancesCoHeatingSpinner);
                appliance.Model = (FindViewById<EditText>(Resource.Id.AppliancesCoHeatingModel_EditText)).Text;
                appliance.IsThermoFuseOk = IsOkOrNull(Resource.Id.AppliancesCoHeatingThermoFuseOkRadioButton, Resource.Id.AppliancesCoHeatingThermoFuseNoOkRadioButton);
                appliance.IsFlameStabilityOk = IsOkOrNull(Resource.Id.AppliancesCoHeatingFlameStabilityOkRadioButton, Resource.Id.AppliancesCoHeatingFlameStabilityNoOkRadioButton);
                appliance.CombustionCo = GetDecimalOrNull(Resource.Id.AppliancesCoHeatingCOLuft_EditText);
                appliance.CombustionCo2 = GetDecimalOrNull(Resource.Id.AppliancesCoHeatingCO2Luft_EditText);
                appliance.CombustionCoCorrected = GetDecimalOrNull(Resource.Id.AppliancesCoHeatingCORef_EditText);
                appliance.IsCleaned = IsOkOrNull(Resource.Id.AppliancesCoHeatingIsCleanedOkRadioButton, Resource.Id.AppliancesCoHeatingIsCleanedNoOkRadioButton);
                appliance.IsCertificatePresent = IsOkOrNull(Resource.Id.AppliancesCoHeatingCertificateOkRadioButton, Resource.Id.AppliancesCoHeatingCertificateNoOkRadioButton);
                appliance.RawMeasureData = (FindViewById<EditText>(Resource.Id.AppliancesCoHeatingRawMeasureComment_EditText)).Text;

                gasReport.Appliances.Add(appliance);
            }

            // The gas stove section becomes a GasCookingEquipment appliance.
            if (ToggleOn(Resource.Id.GasStoveToggleButton))
            {
                MiteBex.Model.GasReportAppliance appliance = new MiteBex.Model.GasReportAppliance();
                appliance.Type = MiteBex.Model.GasApplianceTypes.GasCookingEquipment;
                appliance.Manufacturer = GetSpinnerValue(Resource.Id.GasStoveManufactorSpinner);
                appliance.Model = (FindViewById<EditText>(Resource.Id.GasStoveModel_EditText)).Text;
                appliance.IsThermoFuseOk = IsOkOrNull(Resource.Id.GasStoveThermoFuseOkRadioButton, Resource.Id.GasStoveThermoFuseNoOkRadioButton);
                appliance.IsFlameStabilityOk = IsOkOrNull(Resource.Id.GasStoveFlameStabilityOkRadioButton, Resource.Id.GasStoveFlameStabilityNoOkRadioButton);
                appliance.CombustionCo = GetDecimalOrNull(Resource.Id.GasStoveCOLuft_EditText);
                appliance.CombustionCo2 = GetDecimalOrNull(Resource.Id.GasStoveCO2Luft_EditText);
                appliance.CombustionCoCorrected = GetDecimalOrNull(Resource.Id.GasStoveCORef_EditText);
                appliance.IsCleaned = IsOkOrNull(Resource.Id.GasStoveIsCleanedOkRadioButton, Resource.Id.GasStoveIsCleanedNoOkRadioButton);
                appliance.IsCertificatePresent = IsOkOrNull(Resource.Id.GasStoveCertificateOkRadioButton, Resource.Id.GasStoveCertificateNoOkRadioButton);
                appliance.RawMeasureData = (FindViewById<EditText>(Resource.Id.GasStoveRawMeasureComment_EditText)).Text;

                gasReport.Appliances.Add(appliance);
            }

            // The hot plate section becomes a HotPlate appliance.
            if (ToggleOn(Resource.Id.HotPlateToggleButton))
            {
                MiteBex.Model.GasReportAppliance appliance = new MiteBex.Model.GasReportAppliance();
                appliance.Type = MiteBex.Model.GasApplianceTypes.HotPlate;
                appliance.Manufacturer = GetSpinnerValue(Resource.Id.HotPlateManufactorSpinner);
                appliance.Model = (FindViewById<EditText>(Resource.Id.HotPlateModel_EditText)).Text;
                appliance.IsThermoFuseOk = IsOkOrNull(Resource.Id.HotPlateThermoFuseOkRadioButton, Resource.Id.HotPlateThermoFuseNoOkRadioButton);
                appliance.IsFlameStabilityOk = IsOkOrNull(Resource.Id.HotPlateFlameStabilityOkRadioButton, Resource.Id.HotPlateFlameStabilityNoOkRadioButton);
                appliance.CombustionCo = GetDecimalOrNull(Resource.Id.HotPlateCOLuft_EditText);
                appliance.CombustionCo2 = GetDecimalOrNull(Resource.Id.HotPlateCO2Luft_EditText);
                appliance.CombustionCoCorrected = GetDecimalOrNull(Resource.Id.HotPlateCORef_EditText);
                appliance.IsCleaned = IsOkOrNull(Resource.Id.HotPlateIsCleanedOkRadioButton, Resource.Id.HotPlateIsCleanedNoOkRadioButton);
                appliance.IsCertificatePresent = IsOkOrNull(Resource.Id.HotPlateCertificateOkRadioButton, Resource.Id.HotPlateCertificateNoOkRadioButton);
                appliance.RawMeasureData = (FindViewById<EditText>(Resource.Id.HotPlateRawMeasureComment_EditText)).Text;

                gasReport.Appliances.Add(appliance);
            }

            // The gas appliances section becomes a WaterHeater appliance.
            if (ToggleOn(Resource.Id.GasAppliancesToggleButton))
            {
                MiteBex.Model.GasReportAppliance appliance = new MiteBex.Model.GasReportAppliance();
                appliance.Type = MiteBex.Model.GasApplianceTypes.WaterHeater;
                appliance.Manufacturer = GetSpinnerValue(Resource.Id.GasAppliancesManufactorSpinner);
                appliance.Model = (FindViewById<EditText>(Resource.Id.GasAppliancesModel_EditText)).Text;
                appliance.IsThermoFuseOk = IsOkOrNull(Resource.Id.GasAppliancesThermoFuseOkRadioButton, Resource.Id.GasAppliancesThermoFuseNoOkRadioButton);
                appliance.IsFlameStabilityOk = IsOkOrNull(Resource.Id.GasAppliancesFlameStabilityOkRadioButton, Resource.Id.GasAppliancesFlameStabilityNoOkRadioButton);
                appliance.CombustionCo = GetDecimalOrNull(Resource.Id.GasAppliancesCOLuft_EditText);
                appliance.CombustionCo2 = GetDecimalOrNull(Resource.Id.GasAppliancesCO2Luft_EditText);
                appliance.CombustionCoCorrected = GetDecimalOrNull(Resource.Id.GasAppliancesCORef_EditText);
                appliance.IsCleaned = IsOkOrNull(Resource.Id.GasAppliancesIsCleanedOkRadioButton, Resource.Id.GasAppliancesIsCleanedNoOkRadioButton);
                appliance.IsCertificatePresent = IsOkOrNull(Resource.Id.GasAppliancesCertificateOkRadioButton, Resource.Id.GasAppliancesCertificateNoOkRadioButton);
                appliance.RawMeasureData = (FindViewById<EditText>(Resource.Id.GasAppliancesRawMeasureComment_EditText)).Text;

                gasReport.Appliances.Add(appliance);
            }

            // The heater with cooktop section becomes a HeaterCooktop appliance.
            if (ToggleOn(Resource.Id.HeaterWithCooktopToggleButton))
            {
                MiteBex.Model.GasReportAppliance appliance = new MiteBex.Model.GasReportAppliance();
                appliance.Type = MiteBex.Model.GasApplianceTypes.HeaterCooktop;
                appliance.Manufacturer = GetSpinnerValue(Resource.Id.HeaterCooktopManufactorSpinner);
                appliance.Model = (FindViewById<EditText>(Resource.Id.HeaterCooktopModel_EditText)).Text;
                appliance.IsThermoFuseOk = IsOkOrNull(Resource.Id.HeaterCooktopThermoFuseOkRadioButton, Resource.Id.HeaterCooktopThermoFuseNoOkRadioButton);
                appliance.IsFlameStabilityOk = IsOkOrNull(Resource.Id.HeaterCooktopFlameStabilityOkRadioButton, Resource.Id.HeaterCooktopFlameStabilityNoOkRadioButton);
                appliance.CombustionCo = GetDecimalOrNull(Resource.Id.HeaterCooktopCOLuft_EditText);
                appliance.CombustionCo2 = GetDecimalOrNull(Resource.Id.HeaterCooktopCO2Luft_EditText);
                appliance.CombustionCoCorrected = GetDecimalOrNull(Resource.Id.HeaterCooktopCORef_EditText);
                appliance.IsCleaned = IsOkOrNull(Resource.Id.HeaterCooktopIsCleanedOkRadioButton, Resource.Id.HeaterCooktopIsCleanedNoOkRadioButton);
                appliance.IsCertificatePresent = IsOkOrNull(Resource.Id.HeaterCooktopCertificateOkRadioButton, Resource.Id.HeaterCooktopCertificateNoOkRadioButton);
                appliance.RawMeasureData = (FindViewById<EditText>(Resource.Id.HeaterCooktopRawMeasureComment_EditText)).Text;

                gasReport.Appliances.Add(appliance);
            }

            // The returned bool decides the outcome. True shows the saved toast and finishes the
            // activity. False shows an error toast and keeps the activity open so the form can be
            // saved again. The call runs on the UI thread inside the click handler.
            if (MiteBex.QuavizaApi.Instance.UpsetGasReport(DataManager.Token, gasReport))
            {
                Toast.MakeText(this, Resource.String.GasReportSaved, ToastLength.Long).Show();
                this.Finish();
                // Returning here keeps the error toast below from showing after a successful save.
                return;
            }

            // After a failed save, the form is left exactly as the user filled it.
            Toast.MakeText(this, Resource.String.Error, ToastLength.Long).Show();
        }

        /// <summary>
        /// Keeps only the digits 0-9, commas and dots from the field, then parses with
        /// decimal.TryParse in the current culture. "12,5 abc" keeps "12,5", which is 12.5 where
        /// the comma is the decimal separator but 125 where it groups thousands. A minus sign is
        /// dropped, so "-3" gives 3. An empty result, or text TryParse rejects such as "1.2.3" in
        /// an en-US culture, gives null.
        /// </summary>
        private decimal? GetDecimalOrNull(int editTextId)
        {
            var etxt = FindViewById<EditText>(editTextId);
            // An empty field gives an empty string, so the loop adds nothing and the method
            // returns null.
            var val = etxt.Text;

            var onlyDecimalsValue = "";

            foreach (var c in val)
            {
                // Every accepted character has its own case. Anything else, including spaces,
                // signs and letters, falls to default and is skipped.
                switch (c)
                {
                    case '0':
                        onlyDecimalsValue += c.ToString();
                        break;
                    case '1':
                        onlyDecimalsValue += c.ToString();
                        break;
                    case '2':
                        onlyDecimalsValue += c.ToString();
                        break;
                    case '3':
                        onlyDecimalsValue += c.ToString();
                        break;
                    case '4':
                        onlyDecimalsValue += c.ToString();
                        break;
                    case '5':
                        onlyDecimalsValue += c.ToString();
                        break;
                    case '6':
                        onlyDecimalsValue += c.ToString();
                        break;
                    case '7':
                        onlyDecimalsValue += c.ToString();
                        break;
                    case '8':
                        onlyDecimalsValue += c.ToString();
                        break;
                    case '9':
                        onlyDecimalsValue += c.ToString();
                        break;
                    case ',':
                        onlyDecimalsValue += c.ToString();
                        break;
                    case '.':
                        onlyDecimalsValue += c.ToString();
                        break;
                    default:
                        break;
                }
            }

            // retValue is only the out target. A failed parse returns null, never this 0.
            decimal retValue = 0;

            if (!string.IsNullOrEmpty(onlyDecimalsValue))
            {
                // The current culture decides whether the comma or the dot acts as the decimal
                // separator.
                if (decimal.TryParse(onlyDecimalsValue, out retValue))
                {
                    return retValue;
                }
            }

            // Reached both for an empty filtered string and for a failed parse, so the saved value
            // is null rather than 0.
            return null;
        }

        /// <summary>
        /// The toggle state alone decides whether Save includes a section, whatever its fields
        /// contain.
        /// </summary>
        private bool ToggleOn(int toggleId)
        {
            return FindViewById<ToggleButton>(toggleId).Checked;
        }

        /// <summary>
        /// Text "5" gives 5. Text such as "5 x", or a null selection, fails TryParse and gives 0,
        /// so a saved 0 can mean either a real zero or an unreadable item.
        /// </summary>
        private int GetSpinnerIntValue(int spinnerId)
        {
            string val = GetSpinnerValue(spinnerId);
            int retVal = 0;
            // TryParse sets retVal to 0 on failure, so the ignored result needs no check.
            int.TryParse(val, out retVal);
            return retVal;
        }

        /// <summary>
        /// Returns the selected item's text, or null when the spinner has no selection, for example
        /// when its array is empty.
        /// </summary>
        private string GetSpinnerValue(int spinnerId)
        {
            var spinner = (Spinner)FindViewById(spinnerId);
            if (spinner.SelectedItem != null)
            {
                return spinner.SelectedItem.ToString();
            }
            return null;
        }

        /// <summary>
        /// Looks up both buttons by id and forwards them to the RadioButton overload.
        /// </summary>
        private bool IsOk(int okButtonId, int noOkButtonId)
        {
            return this.IsOk(FindViewById<RadioButton>(okButtonId), FindViewById<RadioButton>(noOkButtonId));
        }

        /// <summary>
        /// Looks up both buttons by id and forwards them to the three-state overload.
        /// </summary>
        private bool? IsOkOrNull(int okButtonId, int noOkButtonId)
        {
            return this.IsOkOrNull(FindViewById<RadioButton>(okButtonId), FindViewById<RadioButton>(noOkButtonId));
        }

        /// <summary>
        /// Returns true only when the OK button is checked. Otherwise it returns false, so an
        /// unanswered pair counts as not OK.
        /// </summary>
        private bool IsOk(RadioButton ok, RadioButton noOk)
        {
            if (ok.Checked)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// OK is tested first, so it wins if both were checked. With neither checked the result is
        /// null, and InitGasReport restores that as an unanswered pair.
        /// </summary>
        private bool? IsOkOrNull(RadioButton ok, RadioButton noOk)
        {
            if (ok.Checked)
            {
                return true;
            }

            if (noOk.Checked)
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// Starts one analyser reading for the appliance whose button was pressed.
        /// _performingDeviceReading blocks any second request until data arrives, the reading ends
        /// without a request to the device, or the 15-second timer expires. The flag is static and
        /// read without a lock, so it only guards against repeated taps on the UI thread.
        /// </summary>
        private void MeasuringButton_Click(object sender, EventArgs e)
        {
            // A tap while a reading is pending is ignored, with no toast to say so.
            if (_performingDeviceReading)
            {
                return;
            }

            // Set before the timer and the worker start. Every way a reading can end must clear
            // it, either through the reply handler or through
            // _performingDeviceReadingTimer_Elapsed.
            _performingDeviceReading = true;

            // The timer field is replaced under the lock. A previous timer has already been
            // stopped and set to null by whichever path ended the last reading.
            lock (_timerLock)
            {
                // The 15000 ms one-shot timer clears the busy flag if the device never answers: up
                // to 10 seconds for the device to become ready, then 5 for its reply. Without it,
                // one lost reply would block all further readings.
                _performingDeviceReadingTimer = new System.Timers.Timer(15000);
                // The handler is attached to each new timer. The timer is then dropped when
                // stopped, so handlers do not pile up on one object.
                _performingDeviceReadingTimer.Elapsed += _performingDeviceReadingTimer_Elapsed;
                // AutoReset false makes the timer fire at most once per reading.
                _performingDeviceReadingTimer.AutoReset = false;
                // Counting starts here, so the 15 seconds include thread startup, setup and the
                // connection attempt.
                _performingDeviceReadingTimer.Start();
            }

            // This already runs on the UI thread, so the toast shows at once. Its text is a
            // literal in code, unlike the resource strings used by the other toasts.
            this.RunOnUiThread(() =>
            {
                Toast.MakeText(this, "Afvent måling", ToastLength.Short).Show();
            });

            try
            {
                // The sender is cast to Button, and the ids are tested in order. A sender matching
                // none of them leaves _deviceNo at its earlier value.
                if (((Button)sender).Id == Resource.Id.AppliancesOvensReadDateButton)
                {
                    _deviceNo = 1;
                }
                else if (((Button)sender).Id == Resource.Id.AppliancesCoHeatingReadDateButton)
                {
                    _deviceNo = 2;
                }
                else if (((Button)sender).Id == Resource.Id.GasStoveReadDateButton)
                {
                    _deviceNo = 3;
                }
                else if (((Button)sender).Id == Resource.Id.HotPlateReadDateButton)
                {
                    _deviceNo = 4;
                }
                else if (((Button)sender).Id == Resource.Id.GasAppliancesReadDateButton)
                {
                    _deviceNo = 5;
                }
                else if (((Button)sender).Id == Resource.Id.HeaterWithCooktopReadDateButton)
                {
                    _deviceNo = 6;
                }


                // The reading runs on a dedicated thread because ConnectAndReadData can sleep for
                // about 10 seconds. If the cast or the thread start throws, the empty catch
                // swallows it and the busy flag stays set until the timer fires.
                var thread = new System.Threading.Thread(() =>
                {
                    this.ReadDataFromDevice();
                });
                thread.Start();
            }
            catch { }
        }

        /// <summary>
        /// Runs on a thread-pool thread when no reply came within 15 seconds, and is called when a
        /// reading ends without a request to the device. It only releases the busy flag and drops
        /// the timer. Any connection still in progress is left alone.
        /// </summary>
        private void _performingDeviceReadingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The flag is cleared before the lock is taken, so a new tap may start while the timer
            // is still being stopped.
            _performingDeviceReading = false;

            // Both this path and the reply handler check for null under the lock. Whichever runs
            // second finds nothing to stop, which also covers the direct calls made with a null
            // event argument.
            lock (_timerLock)
            {
                if (_performingDeviceReadingTimer != null)
                {
                    _performingDeviceReadingTimer.Stop();
                    _performingDeviceReadingTimer = null;
                }
            }
        }

        /// <summary>
        /// Runs off the UI thread, so every UI change inside must go through RunOnUiThread.
        /// _deviceLock is static, so even separate activity instances never run two connection
        /// attempts at the same time.
        /// </summary>
        private void ReadDataFromDevice()
        {
            // The whole setup, connect and request step runs under this lock, so a second worker
            // waits here until the first finishes.
            lock (_deviceLock)
            {
                try
                {
                    // The callback and Brsp are created together, and only when no callback
                    // exists. After OnDestroy or an error clears the callback, the next reading
                    // rebuilds both, with DataReceived attached to this instance.
                    if (DataManager.DeviceBrspCallback == null)
                    {
                        DataManager.DeviceBrspCallback = new DeviceBrspCallback(this);
                        DataManager.DeviceBrspCallback.DataReceived += _brspCallback_DataReceived;
                        DataManager.Brsp = new Brsp(DataManager.DeviceBrspCallback, 10000, 10000);
                    }

                    // With no device chosen yet, the first bonded device is taken, so which device
                    // that is depends on the order of BondedDevices. On hardware without
                    // Bluetooth, DefaultAdapter is null, and the access throws into the catch
                    // below.
                    if (DataManager.BluetoothDevice == null && BluetoothAdapter.DefaultAdapter.BondedDevices.Count > 0)
                    {
                        DataManager.BluetoothDevice = BluetoothAdapter.DefaultAdapter.BondedDevices.FirstOrDefault();
                    }

                    if (DataManager.BluetoothDevice != null)
                    {
                        ConnectAndReadData();
                    }
                    else
                    {
                        // With no bonded device, the busy flag is released at once and the device
                        // picker opens. The user must tap the read button again afterwards.
                        _performingDeviceReadingTimer_Elapsed(this, null);
                        Intent intent = new Intent(this, typeof(SelectBlueToothDeviceActivity));
                        this.StartActivity(intent);
                    }
                }
                catch (Exception)
                {
                    // Any exception during setup or connection restarts the adapter synchronously
                    // while _deviceLock is held. It then drops the callback so the next try
                    // rebuilds it, and releases the busy flag. The Brsp field is not cleared here,
                    // but it is replaced along with the callback on the next try.
                    this.RestartBluetoothAdapter();
                    DataManager.DeviceBrspCallback = null;
                    _performingDeviceReadingTimer_Elapsed(this, null);
                    this.RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "Tjek Bluetooth er aktiveret og prøv igen", ToastLength.Short).Show();
                    });
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread started by the measuring button, under _deviceLock.
        /// Disconnects first so every reading starts from a fresh connection. It then polls the
        /// BRSP state once a second for at most 10 tries, so a device that never becomes ready
        /// blocks this thread for about 10 seconds before giving up.
        /// </summary>
        private void ConnectAndReadData()
        {
            // The disconnect comes first so each reading starts from a new connection. DoConnect
            // then calls connect only if the state reports Disconnected.
            this.DoDisconnect();
            this.DoConnect();

            // The condition is tested before each sleep, so a Brsp that is already ready costs no
            // wait. Otherwise it sleeps in 1-second steps. Ready at the fourth test means about 3
            // seconds, and after 10 sleeps the loop stops and the state is tested once more below.
            for (int i = 0; DataManager.Brsp.BrspState != DataManager.Brsp.BRSP_STATE_READY && i < 10; i++)
            {
                System.Threading.Thread.Sleep(1000);
            }

            if (DataManager.Brsp.BrspState == DataManager.Brsp.BRSP_STATE_READY)
            {
                // A fixed ASCII command ending in a carriage return. UTF-8 encodes it to the same
                // bytes.
                var command = "DATA1\r";

                // The write only sends the request. The answer arrives later through DataReceived,
                // which ends the reading, and the busy flag stays set until then or until the
                // timer fires.
                DataManager.Brsp.writeBytes(System.Text.Encoding.UTF8.GetBytes(command));
            }
            else
            {
                // Not ready after the polls: the busy flag is released and a not-ready toast is
                // queued for the UI thread.
                _performingDeviceReadingTimer_Elapsed(this, null);
                this.RunOnUiThread(() =>
                {
                    Toast.MakeText(this, Resource.String.BluetoothDeviceNotReady, ToastLength.Long).Show();
                });

                // All three shared Bluetooth objects are cleared, so the next tap picks a device
                // again from the bonded list and builds a new callback and Brsp.
                DataManager.BluetoothDevice = null;
                DataManager.DeviceBrspCallback = null;
                DataManager.Brsp = null;
                // The restart runs on its own thread so this worker can release _deviceLock
                // without waiting for the adapter cycle.
                new System.Threading.Thread(this.RestartBluetoothAdapter).Start();
            }
        }

        /// <summary>
        /// Turns the default adapter off and on with a 1-second pause, to recover from a stuck
        /// Bluetooth stack. _bluetoothLock stops two restarts from interleaving. All exceptions are
        /// swallowed, so a failed restart is never reported.
        /// </summary>
        private void RestartBluetoothAdapter()
        {
            // Two restarts cannot interleave their disable and enable steps.
            lock (_bluetoothLock)
            {
                if (BluetoothAdapter.DefaultAdapter != null)
                {
                    try
                    {
                        // On API 23 and later, the Bluetooth permission is requested when it is
                        // missing. The request is asynchronous and its answer is not awaited, so
                        // Disable runs right after it either way.
                        if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                        {
                            if (CheckSelfPermission(Android.Manifest.Permission.Bluetooth) != Android.Content.PM.Permission.Granted)
                            {
                                RequestPermissions(new[] { Android.Manifest.Permission.Bluetooth },
                                        10);
                            }
                        }
                        // Disable and Enable return before the adapter state has changed, so the
                        // 1-second pause is the only wait between them.
                        BluetoothAdapter.DefaultAdapter.Disable();
                        System.Threading.Thread.Sleep(1000);
                        BluetoothAdapter.DefaultAdapter.Enable();
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Ends the reading as soon as any data arrives, clearing the busy flag and the timer
        /// first, so the next tap is allowed even if parsing fails. It then stores the raw text,
        /// disconnects, and asks the API to parse it. On success it writes the values into the
        /// section named by _deviceNo. It may run off the UI thread, which is why every UI change
        /// goes through RunOnUiThread.
        /// </summary>
        private void _brspCallback_DataReceived(object sender, DataReceivedEventArgs e)
        {
            _performingDeviceReading = false;

            lock (_timerLock)
            {
                if (_performingDeviceReadingTimer != null)
                {
                    _performingDeviceReadingTimer.Stop();
                    _performingDeviceReadingTimer = null;
                }
            }

            // The raw reply is stored in DataManager. The same text is sent to the API and written
            // into the raw-measure field, so the two always match.
            DataManager.BluetoothDeviceReading = e.Data;

            this.RunOnUiThread(() =>
            {
                Toast.MakeText(this, Resource.String.BluetoothDeviceSendValue, ToastLength.Long).Show();
            });

            // Disconnects right after the reply, so a connection lasts for one request only. The
            // next reading reconnects in ConnectAndReadData.
            this.DoDisconnect();

            // Parse uses the same token as the other API calls. A null result means the text could
            // not be converted, and the form is left unchanged.
            var readingResult = MiteBex.QuavizaApi.Instance.Parse(DataManager.Token, new MiteBex.Model.GasMeasuringRequest { Data = DataManager.BluetoothDeviceReading });
            if (readingResult != null)
            {
                // Each value is combined with its unit into one string. With text units, a value
                // 12 and a unit u become "12u". These strings go straight into the fields, and
                // GetDecimalOrNull strips the unit again on save.
                DataManager.CO = readingResult.COValue + readingResult.COUnit;
                DataManager.CO2 = readingResult.CO2Value + readingResult.CO2Unit;
                DataManager.CORef = readingResult.CORefValue + readingResult.CORefUnit;

                this.RunOnUiThread(() =>
                {
                    // Picks the section whose button started the reading. A _deviceNo outside 1 to
                    // 6 matches no case and fills nothing.
                    switch (_deviceNo)
                    {
                        // Ovens: CO, CO2, corrected CO and the raw reply replace whatever those
                        // fields held, including values typed by the user.
                        case 1:
                            {
                                EditText coEditText = FindViewById<EditText>(Resource.Id.AppliancesOvensCOLuft_EditText);
                                coEditText.Text = DataManager.CO;
                                EditText co2EditText = FindViewById<EditText>(Resource.Id.AppliancesOvensCO2Luft_EditText);
                                co2EditText.Text = DataManager.CO2;
                                EditText coRefEditText = FindViewById<EditText>(Resource.Id.AppliancesOvensCORef_EditText);
                                coRefEditText.Text = DataManager.CORef;
                                EditText rawMeasureEditText = FindViewById<EditText>(Resource.Id.AppliancesOvensRawMeasureComment_EditText);
                                // Save stores this field as RawMeasureData, so the device's raw
                                // text is kept with the appliance.
                                rawMeasureEditText.Text = DataManager.BluetoothDeviceReading;
                            }
                            break;
                        // Co-heating: the same four fields, in its own section.
                        case 2:
                            {
                                EditText coEditText = FindViewById<EditText>(Resource.Id.AppliancesCoHeatingCOLuft_EditText);
                                coEditText.Text = DataManager.CO;
                                EditText co2EditText = FindViewById<EditText>(Resource.Id.AppliancesCoHeatingCO2Luft_EditText);
                                co2EditText.Text = DataManager.CO2;
                                EditText coRefEditText = FindViewById<EditText>(Resource.Id.AppliancesCoHeatingCORef_EditText);
                                coRefEditText.Text = DataManager.CORef;
                                EditText rawMeasureEditText = FindViewById<EditText>(Resource.Id.AppliancesCoHeatingRawMeasureComment_EditText);
                                rawMeasureEditText.Text = DataManager.BluetoothDeviceReading;
                            }
                            break;
                        // Gas stove: the same four fields.
                        case 3:
                            {
                                EditText coEditText = FindViewById<EditText>(Resource.Id.GasStoveCOLuft_EditText);
                                coEditText.Text = DataManager.CO;
                                EditText co2EditText = FindViewById<EditText>(Resource.Id.GasStoveCO2Luft_EditText);
                                co2EditText.Text = DataManager.CO2;
                                EditText coRefEditText = FindViewById<EditText>(Resource.Id.GasStoveCORef_EditText);
                                coRefEditText.Text = DataManager.CORef;
                                EditText rawMeasureEditText = FindViewById<EditText>(Resource.Id.GasStoveRawMeasureComment_EditText);
                                rawMeasureEditText.Text = DataManager.BluetoothDeviceReading;
                            }
                            break;
                        // Hot plate: the same four fields.
                        case 4:
                            {
                                EditText coEditText = FindViewById<EditText>(Resource.Id.HotPlateCOLuft_EditText);
                                coEditText.Text = DataManager.CO;
                                EditText co2EditText = FindViewById<EditText>(Resource.Id.HotPlateCO2Luft_EditText);
                                co2EditText.Text = DataManager.CO2;
                                EditText coRefEditText = FindViewById<EditText>(Resource.Id.HotPlateCORef_EditText);
                                coRefEditText.Text = DataManager.CORef;
                                EditText rawMeasureEditText = FindViewById<EditText>(Resource.Id.HotPlateRawMeasureComment_EditText);
                                rawMeasureEditText.Text = DataManager.BluetoothDeviceReading;
                            }
                            break;
                        // Gas appliances: the same four fields.
                        case 5:
                            {
                                EditText coEditText = FindViewById<EditText>(Resource.Id.GasAppliancesCOLuft_EditText);
                                coEditText.Text = DataManager.CO;
                                EditText co2EditText = FindViewById<EditText>(Resource.Id.GasAppliancesCO2Luft_EditText);
                                co2EditText.Text = DataManager.CO2;
                                EditText coRefEditText = FindViewById<EditText>(Resource.Id.GasAppliancesCORef_EditText);
                                coRefEditText.Text = DataManager.CORef;
                                EditText rawMeasureEditText = FindViewById<EditText>(Resource.Id.GasAppliancesRawMeasureComment_EditText);
                                rawMeasureEditText.Text = DataManager.BluetoothDeviceReading;
                            }
                            break;
                        // Heater with cooktop: the same four fields.
                        case 6:
                            {
                                EditText coEditText = FindViewById<EditText>(Resource.Id.HeaterCooktopCOLuft_EditText);
                                coEditText.Text = DataManager.CO;
                                EditText co2EditText = FindViewById<EditText>(Resource.Id.HeaterCooktopCO2Luft_EditText);
                                co2EditText.Text = DataManager.CO2;
                                EditText coRefEditText = FindViewById<EditText>(Resource.Id.HeaterCooktopCORef_EditText);
                                coRefEditText.Text = DataManager.CORef;
                                EditText rawMeasureEditText = FindViewById<EditText>(Resource.Id.HeaterCooktopRawMeasureComment_EditText);
                                rawMeasureEditText.Text = DataManager.BluetoothDeviceReading;
                            }
                            break;
                    }
                });
            }
            else
            {
                // Parse failed: the busy flag is already cleared, so the user can tap again at
                // once.
                this.RunOnUiThread(() =>
                {
                    Toast.MakeText(this, Resource.String.BluetoothDeviceValueCouldNotBeConvertet, ToastLength.Long).Show();
                });
            }
        }

        /// <summary>
        /// Acts only when a Brsp exists and is not already Disconnected. Callers can therefore use
        /// it at the start of every reading and after every reply without checking first.
        /// </summary>
        private void DoDisconnect()
        {
            if (DataManager.Brsp != null && DataManager.Brsp.getConnectionState() != Android.Bluetooth.ProfileState.Disconnected)
            {
                DataManager.Brsp.disconnect();
            }
        }

        /// <summary>
        /// Needs both a device and a Brsp but checks only the device. It depends on
        /// ReadDataFromDevice having created Brsp before ConnectAndReadData runs.
        /// </summary>
        private void DoConnect()
        {
            if (DataManager.BluetoothDevice != null)
            {
                // No second connect is made while a connection is open or in progress. The
                // application context is passed, so the connection is not bound to this activity.
                if (DataManager.Brsp.getConnectionState() == Android.Bluetooth.ProfileState.Disconnected)
                {
                    DataManager.Brsp.connect(this.ApplicationContext, DataManager.BluetoothDevice);
                }
            }
        }
    }
}
