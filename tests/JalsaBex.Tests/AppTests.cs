/*
 * Drives the app through a Phone host against the test server and checks the text dumps of its
 * screens: login, saved credentials, logout, the task list and its rows, task details, the update
 * check and the start-up error screen. PhoneSession holds one phone per test. Its constructor
 * restarts the server, Start clears the app's static DataManager state and opens a new Phone on
 * the session's data folder, and each command's result becomes Screen, which Text searches by view
 * id. Tests read or change TestServer.Store under a lock on it, and make changes before Start when
 * the app must see them on its first fetch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AndroidHost;
using JalsaBex.AppCode;
using Xunit;

namespace JalsaBex.Tests
{
    /// <summary>
    /// The app on a phone of its own (fresh data folder) against the freshly seeded server; the
    /// app's static session state is cleared first, as a new process would have it.
    /// </summary>
    public sealed class PhoneSession : IDisposable
    {
        /// <summary>
        /// Expected dates and times are formatted with this culture so their separators come out as
        /// the app prints them, as in the start time of a task row.
        /// </summary>
        public static readonly CultureInfo Danish = new CultureInfo("da-DK");
        /// <summary>
        /// Creates a new, uniquely named temporary folder per session. It is the phone's data
        /// folder, kept across Restart and deleted with its contents in Dispose.
        /// </summary>
        public readonly string Data = Directory.CreateTempSubdirectory("jalsabex-phone-").FullName;
        public Phone Phone { get; private set; }
        public string Screen { get; private set; }

        public PhoneSession()
        {
            // Restarts the test server once per session, before the app starts. The tests rely on
            // the seeded tasks and their offsets from now; for example, task 103's start is shown
            // as today plus 30 minutes.
            TestServer.Restart();
        }

        /// <summary>Starts the app, as a tap on its icon does; again after Restart.</summary>
        public string Start()
        {
            // Gives every public property of DataManager except LogEntries its default, set
            // statically: value types get a new default instance (0, false, DateTime.MinValue) and
            // reference types get null. The app's state is static and the test process lives on,
            // so without this a previous test's login would still be there.
            foreach (var p in typeof(DataManager).GetProperties().Where(p => p.Name != nameof(DataManager.LogEntries)))
                p.SetValue(null, p.PropertyType.IsValueType ? Activator.CreateInstance(p.PropertyType) : null);
            DataManager.LogEntries = new List<string>();
            // The new Phone uses the same data folder, so shared preferences written by an earlier
            // run, such as the saved login, are there again after a Restart.
            Phone = new Phone(Data);
            // Keeps the first screen, so Text works before any command has been sent.
            return Screen = Phone.Start();
        }

        /// <summary>Ends the app's process and starts it again on the same phone.</summary>
        public string Restart()
        {
            // The old phone is disposed first but the data folder stays, which is what makes
            // Restart differ from a new session.
            Phone.Dispose();
            return Start();
        }

        /// <summary>
        /// Every command's result replaces Screen, so Text and the assertions look at the screen
        /// left by the latest command.
        /// </summary>
        public string Do(string command) => Screen = Phone.Execute(command);

        /// <summary>Logs anna in from the login screen.</summary>
        public string LogIn(string user = "anna", string password = "anna123")
        {
            Do("type #txtUsername " + user);
            Do("type #txtPassword " + password);
            // The login button carries the id btnCreateOrder; the returned screen is the one the
            // login leads to.
            return Do("click #btnCreateOrder");
        }

        /// <summary>Logs anna in and opens the execute screen of her task with this id.</summary>
        public string ExecuteTask(int id, string password = "anna123")
        {
            // Starts a fresh app first, so a test can call this helper without an earlier Start.
            Start();
            LogIn("anna", password);
            int row;
            // The row index is the task's place among employee 1's tasks ordered by start, the
            // order the task list shows. An id not among them gives -1.
            lock (TestServer.Store)
                row = TestServer.Store.Tasks.Where(t => t.EmployeeId == 1).OrderBy(t => t.Task.Start).ToList().FindIndex(t => t.Task.Id == id);
            Do("item #tasksLV " + row);
            return Do("click #task_details_button_execute");
        }

        /// <summary>The text a view with this id shows on the screen.</summary>
        public string Text(string id) => Regex.Match(Screen, "#" + id + " \"([^\"]*)\"").Groups[1].Value;

        /// <summary>
        /// Phone is null when Start was never called; the data folder is removed recursively either
        /// way.
        /// </summary>
        public void Dispose()
        {
            Phone?.Dispose();
            Directory.Delete(Data, true);
        }
    }

    /// <summary>
    /// xUnit creates a new instance for each test and disposes it afterwards, so every test gets
    /// its own session, phone and data folder.
    /// </summary>
    public class AppTests : IDisposable
    {
        private readonly PhoneSession s = new PhoneSession();

        public void Dispose() => s.Dispose();

        /// <summary>
        /// Builds the expected job line of a row: sequence number, product description and plate
        /// number joined by " - ".
        /// </summary>
        private static string Row(MiteBex.Model.Task t) => $"{t.Job.SeqNo} - {t.Job.ProductDescription} - {t.Job.ProductPlateNo}";

        [Fact]
        public void Start_WithoutSavedLogin_ShowsLoginScreenWithUserNameFocused()
        {
            var screen = s.Start();

            Assert.StartsWith("== LoginActivity ==", screen);
            // On a first start the user name field is empty and has the focus.
            Assert.Contains("EditText #txtUsername \"\" hint \"Brugernavn\" (focus)", screen);
            Assert.StartsWith("== Home screen ==", s.Do("back"));    // the start screen is not shown again
        }

        [Fact]
        public void LogIn_WithRightCredentials_ShowsTaskListAndSavesThem()
        {
            s.Start();

            var screen = s.LogIn();

            Assert.StartsWith("== TasklistActivity ==", screen);
            // The credentials are stored in the app's shared preferences file inside the phone's
            // data folder, which survives a Restart.
            var prefs = File.ReadAllText(Path.Combine(s.Data, "shared_prefs", "com.quaviza.workshop_preferences.xml"));
            Assert.Contains("<string name=\"Username\">anna</string>", prefs);
            Assert.Contains("<string name=\"Password\">anna123</string>", prefs);
        }

        [Fact]
        public void LogIn_WithWrongPassword_EmptiesPasswordAndToastsAccessDenied()
        {
            s.Start();

            var screen = s.LogIn("anna", "bent123");

            Assert.StartsWith("== LoginActivity ==", screen);
            Assert.Equal("anna", s.Text("txtUsername"));
            Assert.Equal("", s.Text("txtPassword"));
            Assert.Contains("Toast: Adgang nægtet", screen);
        }

        [Fact]
        public void LogOut_ShowsLoginScreen_AndTheNextStartToo()
        {
            s.Start();
            s.LogIn();

            // Logging out returns to the login screen and also clears the saved login, since the
            // restarted app asks again.
            Assert.StartsWith("== LoginActivity ==", s.Do("click #btnLogout"));
            Assert.StartsWith("== LoginActivity ==", s.Restart());
        }

        [Fact]
        public void SavedLogin_SkipsLoginScreenOnTheNextStart()
        {
            s.Start();
            s.LogIn();

            var screen = s.Restart();

            Assert.StartsWith("== TasklistActivity ==", screen);
            // Start cleared DataManager, so this name was fetched anew by the restarted app using
            // the saved credentials.
            Assert.Equal("Anna Jensen", DataManager.Employee.Name);
            Assert.StartsWith("== Home screen ==", s.Do("back"));
        }

        [Fact]
        public void TaskList_ShowsTheEmployeesTasksByStart_AndTapOpensDetails()
        {
            s.Start();
            var screen = s.LogIn();

            List<MiteBex.Model.Task> tasks;
            lock (TestServer.Store)
                tasks = TestServer.Store.Tasks.Where(t => t.EmployeeId == 1).Select(t => t.Task).OrderBy(t => t.Start).ToList();
            // The view with id employeeName shows today's date, not a name.
            Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), s.Text("employeeName"));
            // The job lines in the dump must equal the expected rows in the same order, which
            // checks both which tasks are listed and their sort by start.
            Assert.Equal(tasks.Select(Row), Regex.Matches(screen, "#text_job_information \"([^\"]*)\"").Select(m => m.Groups[1].Value));
            var ready = tasks.First(t => t.Id == 101);
            // Task 101's row shows its colour tab, its job line, and its start time with the
            // expected minutes and the label for the ready state.
            Assert.Contains($"- View #iv_color color=#1E90FF\n    - TextView #text_job_information \"{Row(ready)}\"\n    - TextView #text_task_information \"{ready.Start.Value.ToString("dd-MM-yyyy HH:mm", PhoneSession.Danish)} (Forventet 60 min) (Klar)\"", screen);

            s.Do("item #tasksLV " + tasks.IndexOf(ready));

            Assert.StartsWith("== TaskDetailsActivity ==", s.Screen);
            Assert.Equal(ready.Job.ProductDescription + " - " + ready.Job.ProductPlateNo, s.Text("task_details_textview_product_name"));
        }

        [Fact]
        public void TaskRow_ColourTab_ReadsShortAndLongHex_AndNoColourIsBlack()
        {
            s.Start();
            var screen = s.LogIn();

            // Maps each row's job line to the colour of the tab just above it; the regex only
            // matches where the tab and the job line are adjacent in the dump.
            var colours = Regex.Matches(screen, "#iv_color color=(#\\w+)\n    - TextView #text_job_information \"(\\d+ - [^\"]*)\"").ToDictionary(m => m.Groups[2].Value, m => m.Groups[1].Value);
            // A three-digit colour is widened digit by digit: F, 8 and 0 become FF, 88 and 00,
            // giving #FF8800.
            Assert.Equal("#FF8800", colours.Single(c => c.Key.Contains("Adria")).Value);      // "#F80"
            Assert.Equal("#1E90FF", colours.Single(c => c.Key.Contains("Hobby")).Value);      // "#1E90FF"
            Assert.Equal("#000000", colours.Single(c => c.Key.Contains("Knaus")).Value);      // none
        }

        [Fact]
        public void TaskRow_StateOutsideTheKnownOnes_ShowsInterveneLabel()
        {
            // Task 101's state is set to 9 before the app starts, so the first list fetch sees it.
            // The row then shows the label for a state that needs intervention.
            lock (TestServer.Store)
                TestServer.Store.Tasks.First(t => t.Task.Id == 101).Task.State = 9;
            s.Start();

            var screen = s.LogIn();

            Assert.Matches("Hobby 560 UL campingvogn - AB 12 345\"\n.*\\(Forventet 60 min\\) \\(Kræver indgriben\\)\"", screen);
        }

        [Fact]
        public void TaskDetails_ShowsEveryField_OperationsWithChosenResponse_AndSpareParts()
        {
            s.Start();
            s.LogIn();
            var screen = s.Do("item #tasksLV 2");    // 103, started, two operations

            // Task 103's start lies 30 minutes after the server's restart, so its date is today's
            // date plus 30 minutes.
            Assert.Equal(DateTime.Now.AddMinutes(30).ToString("dd-MM-yyyy", PhoneSession.Danish), s.Text("task_details_textview_start"));
            Assert.EndsWith(" (45 minutter)", s.Text("task_details_textview_start_time"));
            Assert.Equal("Peter Holm", s.Text("task_details_textview_customer"));
            Assert.Equal("+45 40 50 60 70", s.Text("task_details_textview_customer_phone"));
            Assert.Equal("2", s.Text("task_details_textview_job"));
            Assert.Equal("Startet", s.Text("task_details_textview_state"));
            Assert.Equal("Knaus Sport 460 EU campingvogn - EF 11 222", s.Text("task_details_textview_product_name"));
            Assert.Equal("Stelnr.: WKN46000009876543", s.Text("task_details_textview_product_chassisno"));
            Assert.Equal("Opgave: Elektronik", s.Text("task_details_title_text"));
            Assert.Equal("Kontrol af bremser og lys", s.Text("task_details_textview_text"));
            Assert.Equal("00:00:00", s.Text("task_details_textview_type_time"));
            // The bracketed numbers are view positions in the dump. These four views form one
            // operation's row, which ends with its chosen response, OK.
            Assert.Contains("[24] TextView \"Bremser\"\n    [25] TextView \"Venstre side\"\n    [26] TextView \"Kontrol\"\n    [27] TextView \"OK\"", screen);
            Assert.Contains("#task_details_button_execute \"Udfør\"", screen);

            s.Do("back");
            screen = s.Do("item #tasksLV 3");      // 104, with spare parts

            Assert.Contains("#task_details_listview_spareparts 3 rows", screen);
            // Each part line shows the state, then part number and description on two lines, then
            // quantity and price with the Danish decimal comma.
            Assert.Contains("- TextView #spare_state \"Dele bestilt\"\n      - TextView #spare_description \"TRU-455\n          Termoelement\"\n      - TextView #spare_quantity \"2,0\"\n      - TextView #spare_price \"189,00\"", screen);
        }

        [Fact]
        public void TaskDetails_OfDoneTask_HidesExecute()
        {
            s.Start();
            s.LogIn();

            // Row 0 is the earliest-starting task, 102.
            var screen = s.Do("item #tasksLV 0");    // 102, done

            Assert.Equal("Afrapporteret", s.Text("task_details_textview_state"));
            Assert.DoesNotContain("task_details_button_execute", screen);
        }

        [Fact]
        public void Start_WhenServerOffersHigherVersion_OpensUpdateScreen_AlsoForAThreePartVersion()
        {
            // A server version above the app's own 1.5 sends the start to the update screen. 1.5.1
            // is checked after a restart to show that a three-part version also compares as
            // higher.
            lock (TestServer.Store)
                TestServer.Store.AppVersion = "1.6";

            Assert.StartsWith("== UpdateAppActivity ==", s.Start());

            lock (TestServer.Store)
                TestServer.Store.AppVersion = "1.5.1";

            Assert.StartsWith("== UpdateAppActivity ==", s.Restart());
        }

        [Fact]
        public void Start_ExceptionInStartUp_ShowsErrorScreenWithMessageStackAndLog()
        {
            lock (TestServer.Store)
                TestServer.Store.AppVersion = null;    // the version comparison can't read it

            var screen = s.Start();

            // The exception thrown in MainActivity.OnResume is caught and shown on the error
            // screen with its message, its stack, and lines for app version, system information
            // and device id.
            Assert.StartsWith("== ErrorActivity ==", screen);
            var error = Regex.Match(screen, "#txtError \"([^\"]*)\"").Groups[1].Value;
            Assert.StartsWith("Value cannot be null.", error);
            Assert.Contains("at JalsaBex.MainActivity.OnResume()", error);
            Assert.Contains("AppVersion: 1.5", error);
            Assert.Contains("SystemInformation: ", error);
            Assert.Contains("DeviceId: ", error);
        }
    }
}
