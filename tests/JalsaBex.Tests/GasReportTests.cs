/*
 * Tests the gas report form opened from task 105's execute screen: loading a report stored on the
 * server, showing and hiding appliance sections, the cancel dialog, saving, and three-state
 * answers. Measuring goes through a chosen Bluetooth analyser on the phone, whose reading the
 * meter command sets; readings arrive through DeviceBrspCallback and Brsp, which two tests drive
 * directly. Saved reports are read back from the store's GasReports under its lock, keyed by task
 * id 105. The constructor first clears the form's static busy flag, which would otherwise carry
 * over from the previous test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.Content;
using JalsaBex.AppCode;
using MiteBex.Model;
using Xunit;

namespace JalsaBex.Tests
{
    public class GasReportTests : IDisposable
    {
        /// <summary>
        /// Three lines as the analyser sends them. The form shows them as 12,0ppm, 9,5% and 14,0ppm
        /// and keeps the text as raw data.
        /// </summary>
        private const string Reading = "CO 12 ppm\nCO2 9.5 %\nCOref 14 ppm";
        /// <summary>
        /// The text of the device list row, with the indentation it has in the screen dump.
        /// </summary>
        private const string Analyser = "Name: GasAnalyser-2D5E\n        Address: 02:1A:4B:3C:2D:5E\n        RSSI: -58\n        Type: Single Mode (LE Only)";
        private readonly PhoneSession s = new PhoneSession();

        public GasReportTests()
        {
            // The measure button's busy flag is static: a new process starts with it clear.
            typeof(CreateGasReportActivity).GetField("_performingDeviceReading", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        public void Dispose() => s.Dispose();

        /// <summary>Logs in and opens the gas report form of task 105 from its execution screen.</summary>
        private string OpenForm()
        {
            // ExecuteTask starts the app and logs in anew, so each test can open the form first
            // thing.
            s.ExecuteTask(105);
            return s.Do("click #taskExecute_bottomBar_bt_createCarExamination");
        }

        private static GasReport Saved()
        {
            // Returns null when no report is stored under task 105.
            lock (TestServer.Store)
                return TestServer.Store.GasReports.TryGetValue(105, out var r) ? r : null;
        }

        /// <summary>Measure with no device chosen, then choose the analyser on the list.</summary>
        private void ChooseAnalyser(string section)
        {
            // Ticking the section shows its read button. With no device chosen, clicking it opens
            // the device list, where row 0 is the analyser. The oven section's toggle and button
            // ids use different word orders, hence the mapping.
            s.Do("check #" + section + "ToggleButton");
            s.Do("click #" + (section == "OvenAppliances" ? "AppliancesOvens" : section) + "ReadDateButton");
            s.Do("item #select_blue_tooth_device_listview 0");
        }

        private static void WaitUntil(Func<bool> condition)
        {
            // Polls every 10 ms for up to 5 s. The final Assert checks the condition once more, so
            // a condition that turns true at the deadline still passes.
            var clock = Stopwatch.StartNew();
            while (!condition() && clock.ElapsedMilliseconds < 5000)
                Thread.Sleep(10);
            Assert.True(condition());
        }

        [Fact]
        public void GasReport_LoadsTheSavedReport_TogglesSections_CancelAsks_SaveStoresAndCloses()
        {
            // The stored report is put in place before the form opens, so the form loads it.
            lock (TestServer.Store)
                TestServer.Store.GasReports[105] = new GasReport
                {
                    WorkShopOrderId = 505, WorkShopOrderJobTimesId = 105, GasCylinderCount = 2, GasCylinderType = "11 kg stål", DischargePressure = 37, ClosingPressure = 50,
                    IsGasCylinderCompartmentOk = true, IsRegulaterOrSwitchOk = false, SupplyComment = "Slange skiftet",
                    Appliances = { new GasReportAppliance { Type = GasApplianceTypes.Ovens, Manufacturer = "Andet", Model = "M 60", IsThermoFuseOk = true, CombustionCo = 12, RawMeasureData = "CO 12 ppm" } },
                };

            var screen = OpenForm();

            Assert.Contains("Spinner #GasCylinderCountSpinner \"2\"", screen);
            Assert.Contains("Spinner #GasCylinderTypeSpinner \"11 kg stål\"", screen);
            Assert.Contains("Spinner #ClosingPressureSpinner \"50\"", screen);
            Assert.Contains("#GasCylinderCompartmentOkRadioButton [x]", screen);
            Assert.Contains("#RegulatorOrSwitchNoOkRadioButton [x]", screen);
            Assert.Equal("Slange skiftet", s.Text("SupplyComment_EditText"));
            Assert.Contains("#OvenAppliancesToggleButton [x]", screen);
            Assert.Contains("Spinner #AppliancesOvensAppliancesManufactorSpinner \"Andet\"", screen);
            Assert.Contains("#AppliancesOvensThermoFuseOkRadioButton [x]", screen);
            // The stored CO value 12 is shown with one decimal and the Danish comma.
            Assert.Equal("12,0", s.Text("AppliancesOvensCOLuft_EditText"));
            Assert.DoesNotContain("#GasStoveLayout", screen);

            // Checking a section's toggle shows its layout, and checking it again hides it.
            Assert.Contains("#GasStoveLayout", s.Do("check #GasStoveToggleButton"));
            Assert.DoesNotContain("#GasStoveLayout", s.Do("check #GasStoveToggleButton"));
            s.Do("check #HeaterWithCooktopToggleButton");
            s.Do("type #HeaterCooktopModel_EditText V 3");
            s.Do("type #ErrorComment_EditText Utæt samling");
            // Cancel asks in a dialog, and answering no keeps the form with what was typed.
            Assert.Contains("Dialog: Annuller", s.Do("click #CreateGasReport_CancelButton"));
            Assert.StartsWith("== CreateGasReportActivity ==", s.Do("dialog no"));
            Assert.Equal("Utæt samling", s.Text("ErrorComment_EditText"));
            // The manufacturer spinner's default, read from the screen, is what the save must
            // store for the new appliance.
            var maker = s.Text("HeaterCooktopManufactorSpinner");

            screen = s.Do("click #CreateGasReport_SaveButton");

            Assert.StartsWith("== TaskExecuteActivity ==", screen);
            Assert.Contains("Toast: Gasrapporten er gemt", screen);
            var saved = Saved();
            Assert.Equal("Utæt samling", saved.ResultErrorComment);
            // Appliances are saved in order: the loaded oven first, then the added heater with
            // cooktop.
            Assert.Equal(new[] { GasApplianceTypes.Ovens, GasApplianceTypes.HeaterCooktop }, saved.Appliances.Select(a => a.Type));
            Assert.Equal(maker, saved.Appliances[1].Manufacturer);
            Assert.NotEmpty(maker);
            // Opening the form again loads the saved report with the new section and its texts.
            screen = s.Do("click #taskExecute_bottomBar_bt_createCarExamination");
            Assert.Contains("#HeaterWithCooktopToggleButton [x]", screen);
            Assert.Equal("V 3", s.Text("HeaterCooktopModel_EditText"));
            Assert.Equal("Utæt samling", s.Text("ErrorComment_EditText"));
        }

        [Fact]
        public void Measure_WithNoDevice_ChoosesOne_ThenFillsTheSectionFromTheAnalyser_OrToastsAnUnreadableReading()
        {
            OpenForm();
            ChooseAnalyser("OvenAppliances");
            s.Do("wait 5");
            s.Do("meter " + Reading.Replace("\n", "\\n"));

            // The first press shows a toast that a measurement is awaited; the values arrive
            // within the next 1.5 s wait.
            Assert.Contains("Toast: Afvent måling", s.Do("click #AppliancesOvensReadDateButton"));
            var screen = s.Do("wait 1.5");

            Assert.Contains("Toast: Måling modtaget", screen);
            Assert.Equal("12,0ppm", s.Text("AppliancesOvensCOLuft_EditText"));
            Assert.Equal("9,5%", s.Text("AppliancesOvensCO2Luft_EditText"));
            Assert.Equal("14,0ppm", s.Text("AppliancesOvensCORef_EditText"));
            // The raw reading is kept in the section's comment field.
            Assert.Contains("#AppliancesOvensRawMeasureComment_EditText \"CO 12 ppm\n", screen);

            // A reading with only a CO line cannot be converted, so a toast says so and the
            // earlier values stay.
            s.Do("meter CO 12 ppm");
            s.Do("click #AppliancesOvensReadDateButton");
            Assert.Contains("Toast: Målingen kunne ikke omregnes", s.Do("wait 1.5"));
            Assert.Equal("12,0ppm", s.Text("AppliancesOvensCOLuft_EditText"));
        }

        [Fact]
        public void ChooseDevice_ListsTheAnalyserOnceWithAddressAndRssi_AndTapChoosesIt()
        {
            OpenForm();
            s.Do("check #GasStoveToggleButton");

            // With no device chosen, the read button opens the device list and a scan starts.
            var screen = s.Do("click #GasStoveReadDateButton");

            Assert.StartsWith("== SelectBlueToothDeviceActivity ==", screen);
            Assert.Contains("ListView #select_blue_tooth_device_listview 1 rows\n  row 0:\n    - TextView \"" + Analyser + "\"", screen);
            Assert.Contains("Toast: Søger efter enheder", screen);
            // After further scanning, the analyser is still listed only once.
            Assert.Contains("1 rows", s.Do("wait 0.3"));
            Assert.StartsWith("== CreateGasReportActivity ==", s.Do("item #select_blue_tooth_device_listview 0"));
            // Choosing the row stores the device in DataManager for later measurements.
            Assert.Equal("02:1A:4B:3C:2D:5E", DataManager.BluetoothDevice.Address);
        }

        [Fact]
        public void DeviceBrspCallback_JoinsChunksIntoOneReading_AtTheChunkEndingInSixNuls()
        {
            // The callback gets no context here. Brsp's input buffer is filled by hand, and
            // onDataReceived is called after each chunk.
            var link = new DeviceBrspCallback(null);
            var brsp = new Brsp(link);
            var readings = new List<string>();
            link.DataReceived += (o, e) => readings.Add(e.Data);
            void Chunk(string text)
            {
                brsp.addToBuffer(brsp.InputBuffer, Encoding.UTF8.GetBytes(text));
                link.onDataReceived(brsp);
            }

            Chunk("CO 12 ppm\nCO2 9.5 %\n");
            Chunk("COref 14 ppm");
            // Text without the six-NUL ending is held back.
            Assert.Empty(readings);
            // This chunk closes the first reading, made of the earlier chunks joined. The next
            // all-NUL chunk closes nothing, since no text has gathered.
            Chunk("\0\0\0\0\0\0");
            Chunk("\0\0\0\0\0\0");
            Chunk("CO 1 ppm");
            // The closing chunk's own text, tail, is not part of the reading, which is CO 1 ppm.
            Chunk("tail\0\0\0\0\0\0");

            Assert.Equal(new[] { Reading, "CO 1 ppm" }, readings);
        }

        [Fact]
        public void Brsp_RefusesToWriteBeforeReady_AndSendsAtMost20BytesAPacket()
        {
            OpenForm();
            ChooseAnalyser("GasStove");
            s.Do("meter " + Reading.Replace("\n", "\\n"));
            // The private context of the app's own callback is reused so the new link can connect
            // on the phone.
            var context = (Context)typeof(DeviceBrspCallback).GetField("_context", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DataManager.DeviceBrspCallback);
            var link = new DeviceBrspCallback(context);
            var readings = new List<string>();
            link.DataReceived += (o, e) => { lock (readings) readings.Add(e.Data); };
            var brsp = new Brsp(link, 100, 100);
            var commands = Encoding.ASCII.GetBytes("DATA1\rDATA1\rDATA1\rDATA1\r");

            // Writing before connect is refused with an exception.
            Assert.Throws<Exception>(() => brsp.writeBytes(commands));
            brsp.connect(context, DataManager.BluetoothDevice);
            WaitUntil(() => brsp.getBrspState() == brsp.BRSP_STATE_READY);
            // Sends four commands of 6 bytes, 24 bytes in all, each answered with the reading set
            // above.
            brsp.writeBytes(commands);

            WaitUntil(() => { lock (readings) return readings.Count == 4; });
            // Each command yields one full reading. The RX characteristic keeps the last packet
            // sent: of DATA1\r four times, the first 20 bytes end in DA and the last 4 are TA1\r.
            Assert.Equal(Enumerable.Repeat(Reading, 4), readings);
            // 24 bytes went out as 20 and then the last 4.
            Assert.Equal(Encoding.ASCII.GetBytes("TA1\r"), brsp.Gatt.GetService(brsp.BRSP_SERVICE_UUID).GetCharacteristic(brsp.BRSP_RX_UUID).GetValue());
            // Disconnects so the test leaves no open link.
            brsp.disconnect();
        }

        [Fact]
        public void GetDecimalOrNull_KeepsDigitsAndSeparators_SoUnitsDropAndBlankIsNoValue()
        {
            OpenForm();
            s.Do("check #HotPlateToggleButton");
            s.Do("type #HotPlateCOLuft_EditText 12ppm");
            s.Do("type #HotPlateCO2Luft_EditText 9,5 %");

            s.Do("click #CreateGasReport_SaveButton");

            // Units and spaces are dropped: 12ppm gives 12, and 9,5 % gives 9.5 with the comma
            // read as the decimal separator. The untouched CORef field stays empty and is saved as
            // null.
            var hotPlate = Saved().Appliances.Single();
            Assert.Equal(12m, hotPlate.CombustionCo);
            Assert.Equal(9.5m, hotPlate.CombustionCo2);
            Assert.Null(hotPlate.CombustionCoCorrected);
        }

        [Fact]
        public void GasReport_ApplianceStoredWithoutManufacturer_LoadsWithTheFirstOne()
        {
            // An appliance stored with only a type and a model.
            lock (TestServer.Store)
                TestServer.Store.GasReports[105] = new GasReport { WorkShopOrderId = 505, WorkShopOrderJobTimesId = 105, Appliances = { new GasReportAppliance { Type = GasApplianceTypes.HeaterCooktop, Model = "V 3" } } };

            var screen = OpenForm();

            Assert.Contains("#HeaterWithCooktopToggleButton [x]", screen);
            // The missing manufacturer loads as the spinner's first entry.
            Assert.Contains("Spinner #HeaterCooktopManufactorSpinner \"Truma\"", screen);
            Assert.Equal("V 3", s.Text("HeaterCooktopModel_EditText"));
        }

        [Fact]
        public void ThreeStateAnswers_OkNotOkAndUnanswered_SurviveASaveAndALoad()
        {
            OpenForm();
            // Ok saves true and NoOk saves false. A question with neither checked, such as the
            // heater vents, stays unanswered and saves as null.
            s.Do("check #GeneralFreshAirVentOkRadioButton");
            s.Do("check #VentsForFridgeNoOkRadioButton");
            s.Do("check #AppliancesCoHeatingToggleButton");
            s.Do("check #AppliancesCoHeatingFlameStabilityNoOkRadioButton");
            s.Do("click #CreateGasReport_SaveButton");

            var saved = Saved();
            Assert.True(saved.IsGeneralFreshAirVentsOk);
            Assert.False(saved.IsVentsForFridgeOk);
            Assert.Null(saved.IsVentsForHeaterOk);
            Assert.False(saved.Appliances[0].IsFlameStabilityOk);
            Assert.Null(saved.Appliances[0].IsThermoFuseOk);

            // Reloading restores both kinds of answer and leaves unanswered questions with both
            // buttons clear.
            var screen = s.Do("click #taskExecute_bottomBar_bt_createCarExamination");

            Assert.Contains("#GeneralFreshAirVentOkRadioButton [x]", screen);
            Assert.Contains("#VentsForFridgeNoOkRadioButton [x]", screen);
            Assert.Contains("#VentsForHeaterOkRadioButton [ ]", screen);
            Assert.Contains("#VentsForHeaterNoOkRadioButton [ ]", screen);
            Assert.Contains("#AppliancesCoHeatingFlameStabilityNoOkRadioButton [x]", screen);
            Assert.Contains("#AppliancesCoHeatingThermoFuseOkRadioButton [ ]", screen);
            Assert.Contains("#AppliancesCoHeatingThermoFuseNoOkRadioButton [ ]", screen);
        }
    }
}
