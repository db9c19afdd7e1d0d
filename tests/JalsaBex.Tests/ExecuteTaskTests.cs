/*
 * Tests a task's execute screen, the spare-part screen, the reminder alarm and the gas report
 * buttons against the seeded server. Server runs a function on TestServer.Store under a lock, both
 * to read results and to change tasks before or during a run; Record finds a task by id. Where a
 * real wait would be long, the tests set private fields of the app by reflection, such as the
 * alarm's last fetch time or the execute screen's last time post, so the next timer tick acts at
 * once. Dispose backs out to the task list before closing the phone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using AndroidHost;
using JalsaBex.AppCode;
using QuavizaServer;
using Xunit;

namespace JalsaBex.Tests
{
    /// <summary>Execute task, add spare parts and reminders, and the rules they rest on.</summary>
    public class ExecuteTaskTests : IDisposable
    {
        /// <summary>
        /// Flags for the private instance fields, properties and methods reached by reflection.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly PhoneSession s = new PhoneSession();

        /// <summary>
        /// At most four backs are tried, and none when Start was never called, so Dispose ends even
        /// if the task list is never reached.
        /// </summary>
        public void Dispose()
        {
            // Leaving the execute screens ends their timer threads, which the phone's end would not.
            for (int i = 0; i < 4 && s.Phone != null && !s.Screen.StartsWith("== TasklistActivity"); i++)
                s.Do("back");
            s.Dispose();
        }

        /// <summary>
        /// Every store access goes through this lock. A write is passed as a function that returns
        /// some value, as the tests do with Sum or 0.
        /// </summary>
        private static T Server<T>(Func<Store, T> read)
        {
            lock (TestServer.Store)
                return read(TestServer.Store);
        }

        /// <summary>
        /// First throws if the id is not in the store, which fails the test at once.
        /// </summary>
        private static TaskRecord Record(Store store, int id) => store.Tasks.First(t => t.Task.Id == id);

        /// <summary>The activity on top of the phone's stack (the app's own object).</summary>
        private object Top()
        {
            // Reads the Phone's private field main and then its private property Top. If either
            // name does not match, GetField or GetProperty returns null and the next call throws.
            var main = typeof(Phone).GetField("main", Private).GetValue(s.Phone);
            return main.GetType().GetProperty("Top", Private).GetValue(main);
        }

        [Fact]
        public void ExecuteTask_TimerEditsResponsesNote_AndStopRegistersTheTime()
        {
            Server(st => Record(st, 103).Task.Reports = null);    // a task without a reports list
            Assert.StartsWith("== TaskExecuteActivity ==", s.ExecuteTask(103));

            // Waits more than one second so the timer shows a value above zero.
            s.Do("wait 1.2");
            Assert.NotEqual("00:00:00", s.Text("taskExecute_bottomBar_tv_timer"));
            s.Do("type #taskExecute_basisInfo_tv_chassisNo WKN46000009876544");
            s.Do("type #taskExecute_basisInfo_tv_keyNo N-77");
            s.Do("type #taskExecute_basisInfo_tv_location Hal 3");
            s.Do("type #taskExecute_relationTask_et_responseDescription Bremser justeret");
            // The spinners with ids 9002 and 9001 each belong to one operation. Index 2 on 9002 is
            // the response with id 6; index 0 on 9001 is the unchosen entry, which leaves
            // ResponseId null.
            s.Do("select #9002 2");
            s.Do("select #9001 0");
            // The note field is found by its empty text and its hint, then typed into by its
            // position in the dump.
            var note = Regex.Match(s.Screen, "\\[(\\d+)\\] EditText \"\" hint \"Noter\"").Groups[1].Value;    // 9001's
            s.Do($"type [{note}] Slidt belægning");
            // Gives the delayed saves time to reach the server before the store is read.
            // ProductField_SeveralKeysTyped shows that typing is sent once after such a pause.
            s.Do("wait 0.6");

            Server(st =>
            {
                var t = Record(st, 103).Task;
                Assert.Equal(("WKN46000009876544", "N-77", "Hal 3"), (t.Job.ProductChassisNo, t.Job.ProductKeyNo, t.Job.ProductLocation));
                Assert.Equal("Bremser justeret", t.ResponseDescription);
                Assert.Null(t.Operations[0].ResponseId);
                Assert.Equal("Slidt belægning", t.Operations[0].Note);
                Assert.Equal(6, t.Operations[1].ResponseId);    // "Defekt"
                return 0;
            });

            // Stopping registers the time and returns to the details screen, which shows Used as
            // hours, minutes and seconds.
            Assert.StartsWith("== TaskDetailsActivity ==", s.Do("click #taskExecute_bottomBar_bt_registerTime"));
            var used = Server(st => Record(st, 103).Task.Used);
            Assert.True(used > TimeSpan.FromSeconds(1));
            Assert.Equal(used.ToString("hh\\:mm\\:ss"), s.Text("task_details_textview_type_time"));
        }

        [Fact]
        public void AddSpareParts_LooksUpCodes_AddsToQuantity_UnknownCode_AndBooksOnTheTask()
        {
            s.ExecuteTask(104);
            s.Do("click #taskExecute_bottomBar_bt_createSparePart");

            // A thirteen-digit code typed into the search field is looked up: part number,
            // description, quantity 1, price and stock fill in, and the search field is emptied
            // for the next scan.
            s.Do("type #sokEditText 5701234567899");
            Assert.Equal(("GOK-101", "Gasregulator 30 mbar", "1", "349,95"), (s.Text("partNoEditText"), s.Text("descriptionEditText"), s.Text("qtyEditText"), s.Text("priceEditText")));
            Assert.Equal("Lager: 12,0 / Reserveret: 2,0 / Disponibel: 10,0", s.Text("stockTvw"));
            Assert.Equal("", s.Text("sokEditText"));
            // The same code again adds one to the quantity, so 1 becomes 2.
            s.Do("type #sokEditText 5701234567899");
            Assert.Equal("2", s.Text("qtyEditText"));

            var screen = s.Do("click #btnAdd");

            Assert.Contains("Toast: Reservedelen er tilføjet", screen);
            Assert.Equal("", s.Text("partNoEditText") + s.Text("qtyEditText"));
            // The booked line carries the looked-up part, quantity 2, its price, employee 1 and
            // supplier 3.
            var booked = Server(st => Record(st, 104).Task.TaskItems.Last());
            Assert.Equal(("GOK-101", 2m, 349.95m, 1, 3), (booked.PartNo, booked.Quantity, booked.Price, booked.EmployeeId, booked.SupplierId));

            // An unknown code becomes the part number with description Ukendt, quantity 1 and
            // price 0, and no stock line is shown.
            s.Do("type #sokEditText XYZ-999");
            Assert.Equal(("XYZ-999", "Ukendt", "1", "0"), (s.Text("partNoEditText"), s.Text("descriptionEditText"), s.Text("qtyEditText"), s.Text("priceEditText")));
            Assert.DoesNotContain("#stockTvw", s.Screen);

            // Closing returns to the execute screen, whose part list now holds the booked GOK-101
            // line.
            screen = s.Do("click #btnClose");
            Assert.StartsWith("== TaskExecuteActivity ==", screen);
            Assert.Contains("- TextView #spare_state \"Ukendt\"\n    - TextView #spare_description \"GOK-101\n        Gasregulator 30 mbar\"\n    - TextView #spare_quantity \"2,0\"", screen);
        }

        [Fact]
        public void Reminder_AfterThirtySeconds_ToastsTheEarliestStartedLockedTask()
        {
            s.Start();
            s.LogIn();
            // Thirty seconds since the last fetch are taken as passed; the alarm's next 10 s tick fetches.
            typeof(AlarmManager).GetField("_lastFetchTask", Private).SetValue(AlarmManager.Instance, DateTime.Now.AddSeconds(-31));

            // Polls in half-second waits for up to 15 s, which covers the alarm's next tick.
            var clock = Stopwatch.StartNew();
            while (!s.Screen.Contains("Toast:") && clock.Elapsed.TotalSeconds < 15)
                s.Do("wait 0.5");

            var earliest = Server(st => Record(st, 101).Task);    // locked; 102 started earlier but is not locked
            // The toast text is the start as HH:mm, a colon, and the product description.
            Assert.Contains($"Toast: {earliest.Start.Value.ToString("HH:mm", PhoneSession.Danish)}: {earliest.Job.ProductDescription}\n", s.Screen);
        }

        // The alarm timer's work, run at once; it fetches when 30 s have passed since its last fetch.
        private string Tick()
        {
            // Backdates the last fetch by 31 s so the 30 s condition holds, then calls the timer
            // handler directly with a null sender and null arguments. The screen command returns
            // the dump with any toasts this raised.
            typeof(AlarmManager).GetField("_lastFetchTask", Private).SetValue(AlarmManager.Instance, DateTime.Now.AddSeconds(-31));
            typeof(AlarmManager).GetMethod("AlarmTimer_Elapsed", Private).Invoke(AlarmManager.Instance, new object[] { null, null });
            return s.Do("screen");
        }

        [Fact]
        public void Reminder_SkipsTheExecutedTask_NamesTheOtherLockedOne_AndClosedScreensToastNoMore()
        {
            s.ExecuteTask(101);    // the only locked task that has started
            s.Do("screen");

            // Task 101 is open on the execute screen, so it is left out, and no other locked task
            // has started yet; so there is no toast.
            Assert.DoesNotContain("Toast:", Tick());

            var locked = Server(st =>
            {
                Record(st, 105).Task.Start = DateTime.Now.AddMinutes(-5);    // locked, started after 102
                return Record(st, 105).Task;
            });
            // Task 105 has now started and is locked, so this tick names it.
            var screen = Tick();
            Assert.Contains($"Toast: {locked.Start.Value.ToString("HH:mm", PhoneSession.Danish)}: {locked.Job.ProductDescription}\n", screen);

            var toasts = Regex.Matches(screen, "Toast: ").Count;    // one from each open screen
            // Two backs close the execute and details screens and leave the task list. Each closed
            // screen stops toasting, so two fewer toasts appear.
            s.Do("back");
            s.Do("back");
            Assert.Equal(toasts - 2, Regex.Matches(Tick(), "Toast: ").Count);
        }

        [Fact]
        public void ResponseSave_Failing_PutsTheSpinnerBackToTheStoredResponse()
        {
            s.ExecuteTask(103);
            // Removes responses 2 and 6 from every operation's list on the server, so saving
            // either choice fails. The null-conditional skips operations without a list, and Sum
            // only gives the function a value to return.
            Server(st => Record(st, 103).Task.Operations.Sum(o => o.Responses?.RemoveAll(r => r.Id == 2 || r.Id == 6)));    // "Fejl", "Defekt"

            var screen = s.Do("select #9002 2");    // "Defekt", none stored

            // With no response stored, the spinner goes back to its unchosen entry.
            Assert.Contains("Spinner #9002 \"Vælg\"", screen);
            Assert.Contains("Toast: Svaret kunne ikke gemmes", screen);

            screen = s.Do("select #9001 2");        // "Fejl", "OK" stored

            // The spinner goes back to OK, and the server still holds response 1 for that
            // operation.
            Assert.Contains("Spinner #9001 \"OK\"", screen);
            Assert.Contains("Toast: Svaret kunne ikke gemmes", screen);
            Assert.Equal(1, Server(st => Record(st, 103).Task.Operations[0].ResponseId));
        }

        [Fact]
        public void ProductField_SeveralKeysTyped_SendOneUpdateWithTheLastText()
        {
            // Collects the full URL of each HTTP request the app finishes while the listener is
            // registered. Only the System.Net.Http source is heard, and AllData sampling makes its
            // activities be created so that ActivityStopped fires. The list is locked because
            // requests may end on other threads, and disposing the listener ends the recording.
            var sent = new List<string>();
            using (var listener = new ActivityListener
            {
                ShouldListenTo = source => source.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> o) => ActivitySamplingResult.AllData,
                ActivityStopped = a => { lock (sent) sent.Add(a.GetTagItem("url.full") as string); },
            })
            {
                ActivitySource.AddActivityListener(listener);
                s.ExecuteTask(103);

                // key sends K, - and 9 as three separate keystrokes. After the 0.6 s pause only
                // one update request, carrying the final text, may reach the server.
                s.Do("key #taskExecute_basisInfo_tv_keyNo K-9");
                s.Do("wait 0.6");
            }

            Assert.Equal("K-9", Server(st => Record(st, 103).Task.Job.ProductKeyNo));
            lock (sent)
                Assert.Single(sent, u => u.EndsWith("/updateproductattribute"));
        }

        [Fact]
        public void TimeUsed_PostedByTheMinuteTimerAndByStop_CountsOnce()
        {
            s.ExecuteTask(103);
            // A minute since the last post is taken as passed; the timer loop posts within a second.
            Top().GetType().GetField("_lastSendTimeToServer", Private).SetValue(Top(), DateTime.Now.AddMinutes(-1.1));
            // Within the 1.5 s wait the timer loop posts the time used, so the server's Used rises
            // above zero before any stop.
            s.Do("wait 1.5");
            Assert.True(Server(st => Record(st, 103).Task.Used) > TimeSpan.Zero);

            // Stopping posts the time again.
            s.Do("click #taskExecute_bottomBar_bt_registerTime");

            // The server keys time entries by Guid, so a single entry after both posts means the
            // stop reused the timer's Guid and replaced its entry. Used being no longer than the
            // time since the execute start shows nothing was counted twice.
            var (times, used) = Server(st => (Record(st, 103).Times.Count, Record(st, 103).Task.Used));
            Assert.Equal(1, times);
            Assert.True(used <= DateTime.Now - DataManager.ExecuteStartTime);
        }

        [Fact]
        public void GasReportPanel_Confirmed_RegistersTimeMarksDoneAndCloses_OtherReportsAndPhoneOpenTheirScreens()
        {
            var screen = s.ExecuteTask(105);    // a template-1 report
            Assert.Contains("#taskExecute_bt_reportCarExamination", screen);

            // The report button asks for confirmation. Yes registers the time, marks the task done
            // and closes the execute screen.
            s.Do("click #taskExecute_bt_reportCarExamination");
            screen = s.Do("dialog yes");

            Assert.StartsWith("== TaskDetailsActivity ==", screen);
            Assert.DoesNotContain("#task_details_button_execute", screen);
            Assert.True(Server(st => Record(st, 105).Task.Done && Record(st, 105).Task.Used > TimeSpan.Zero));

            s.Do("back");
            s.Do("item #tasksLV 5");    // 106, a template-3 report
            screen = s.Do("click #task_details_button_execute");
            Assert.DoesNotContain("#taskExecute_bt_reportCarExamination", screen);
            s.Do("click #taskExecute_bottomBar_bt_createSparePart");
            s.Do("click #btnClose");    // the screen resumes once more
            // The customer phone field opens the dialer with a tel: URI.
            Assert.StartsWith("== Dialer ==\n[1] TextView \"tel:+45 26 27 28 29\"", s.Do("click #taskExecute_relationTask_tv_customerPhoneNo"));
            Assert.StartsWith("== TaskExecuteActivity ==", s.Do("back"));    // one dialer
            // The report button is found by its caption, Fugtrapport, and clicked by its position
            // in the dump.
            var report = Regex.Match(s.Screen, "\\[(\\d+)\\] Button \"Fugtrapport\"").Groups[1].Value;
            Assert.StartsWith("== ReportActivity ==", s.Do($"click [{report}]"));
        }

        [Fact]
        public void SearchField_SearchesOnAScan_OnTheThirteenthKey_AndOnLeavingIt_ButNotOnFewKeys()
        {
            s.ExecuteTask(104);
            s.Do("click #taskExecute_bottomBar_bt_createSparePart");

            // Twelve keystrokes do not start a search.
            s.Do("key #sokEditText 570987654321");
            Assert.Equal("", s.Text("partNoEditText"));
            // The thirteenth digit starts the lookup of the full code, which fills in TRU-455 and
            // empties the search field.
            s.Do("key #sokEditText 9");
            Assert.Equal(("TRU-455", ""), (s.Text("partNoEditText"), s.Text("sokEditText")));

            // Three characters entered at once start no search, so the earlier part stays.
            s.Do("type #sokEditText DOM");
            Assert.Equal("TRU-455", s.Text("partNoEditText"));
            // Moving focus to the quantity field searches the text left in the search field. DOM
            // is unknown, so it becomes the part number with description Ukendt.
            s.Do("click #qtyEditText");
            Assert.Equal(("DOM", "Ukendt"), (s.Text("partNoEditText"), s.Text("descriptionEditText")));
        }

        [Fact]
        public void AddSparePart_WithEditedPartNo_IsBookedWithoutTheLookedUpResellerAndSupplier()
        {
            s.ExecuteTask(104);
            s.Do("click #taskExecute_bottomBar_bt_createSparePart");
            s.Do("type #sokEditText 5712345000113");    // GOK-550, supplier 3

            // Changing the part number after a lookup drops the looked-up reseller and supplier,
            // so both are booked as 0.
            s.Do("type #partNoEditText GOK-550-B");
            s.Do("click #btnAdd");

            var booked = Server(st => Record(st, 104).Task.TaskItems.Last());
            Assert.Equal(("GOK-550-B", 0, 0), (booked.PartNo, booked.ResellerId, booked.SupplierId));
        }
    }
}
