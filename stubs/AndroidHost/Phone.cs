// The start: the phone the app runs on: it loads the app, starts its launcher activity, takes the user's commands and pumps the app's main thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    public partial class Phone : IDisposable
    {
        public const string Commands = "screen | type REF TEXT | key REF KEYS | click REF | check REF | select REF POS | item REF POS | back | dialog yes|no | wait SECONDS | meter TEXT | camera FILE | quit   (REF: #idName or [n])";

        // How long the app must stay idle before the screen is shown.
        private const int QuietMs = 100;

        private readonly ActivityThread main;
        private readonly Assembly app;

        public Phone(string dataDir, string locale = "da-DK")
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo(locale);
            HttpWatch.Start();
            app = Assembly.Load("JalsaBex");
            main = new ActivityThread(dataDir, app);
            main.OtherApps[Intent.ActionDial] = typeof(Dialer);
            main.OtherApps[Android.Bluetooth.BluetoothAdapter.ActionRequestEnable] = typeof(BluetoothSwitch);
            main.OtherApps[Android.Provider.MediaStore.ActionImageCapture] = typeof(Camera);
            main.OtherApps[Intent.ActionView] = typeof(PackageInstaller);
            Camera.Picture = null;
        }

        // Starts the activity the app marks as its launcher, as tapping its icon does.
        public string Start()
        {
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            main.StartActivity(null, new Intent(main.Application, launcher), -1);
            Settle();
            return Screen();
        }

        public string Execute(string commandLine)
        {
            var parts = commandLine.Trim().Split(' ', 3);
            try
            {
                switch (parts[0])
                {
                    case "screen":
                        break;
                    case "type":
                        var field = Find<TextView>(parts, 2);
                        var text = parts.Length > 2 ? parts[2] : "";
                        Run(() =>
                        {
                            field.RequestFocus();
                            field.Text = text;
                        });
                        break;
                    // type replaces the text at once, as a paste or a scanner does; key presses KEYS one at a time (\n is Enter), as a hardware keyboard does.
                    case "key":
                        var input = Find<EditText>(parts, 3);
                        Run(() => input.RequestFocus());
                        foreach (var key in parts[2].Replace("\\n", "\n"))
                            Run(() => input.PressKey(key));
                        break;
                    // A tap on a field gives it the focus before its click listeners run.
                    case "click":
                        var view = Find<View>(parts, 2);
                        Run(() =>
                        {
                            if (view is EditText)
                                view.RequestFocus();
                            view.PerformClick();
                        });
                        break;
                    case "check":
                        var button = Find<CompoundButton>(parts, 2);
                        Run(() => button.PerformClick());
                        break;
                    case "select":
                        var spinner = Find<Spinner>(parts, 3);
                        var choice = Position(parts[2], spinner.Count);
                        Run(() => spinner.SetSelection(choice));
                        break;
                    case "item":
                        var list = Find<ListView>(parts, 3);
                        var row = Position(parts[2], list.Count);
                        Run(() => list.PerformItemClick(list.Adapter.GetView(row, null, list), row, list.Adapter.GetItemId(row)));
                        break;
                    case "back":
                        Run(main.Back);
                        break;
                    case "dialog":
                        var dialog = main.Dialogs.OfType<AlertDialog>().LastOrDefault(d => d.Context == main.Top) ?? throw new ArgumentException("No dialog is open");
                        if (parts.Length != 2 || (parts[1] != "yes" && parts[1] != "no"))
                            throw new ArgumentException("dialog yes|no");
                        Run(() => dialog.Press(parts[1] == "yes"));
                        break;
                    case "wait":
                        if (parts.Length != 2 || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                            throw new ArgumentException("wait SECONDS");
                        var clock = Stopwatch.StartNew();
                        while (clock.Elapsed.TotalSeconds < seconds)
                            main.RunOne(Math.Max(1, (int)(seconds * 1000 - clock.ElapsedMilliseconds)));
                        break;
                    case "meter":
                        Android.Bluetooth.BluetoothAdapter.DefaultAdapter.Analyser.Peripheral.Reading = commandLine.Trim().Substring(5).Trim().Replace("\\n", "\n");
                        break;
                    case "camera":
                        var picture = Path.GetFullPath(commandLine.Trim().Substring(6).Trim());
                        Camera.Picture = File.Exists(picture) ? picture : throw new ArgumentException("No file " + picture);
                        break;
                    default:
                        throw new ArgumentException("Unknown command. Commands: " + Commands);
                }
            }
            catch (ArgumentException e)
            {
                return "! " + e.Message + "\n";
            }
            Settle();
            return Screen();
        }

        // The user's touch is one message on the main thread.
        private void Run(Action action)
        {
            main.Post(action);
        }

        // Runs the main thread's messages until the app has been idle for a moment: no message, no network call open, no queued work, and little CPU used (its threads are done).
        private void Settle()
        {
            var total = Stopwatch.StartNew();
            var quiet = Stopwatch.StartNew();
            var cpu = Cpu();
            while (total.ElapsedMilliseconds < 30000)
            {
                if (main.RunOne(10) || HttpWatch.InFlight > 0 || ThreadPool.PendingWorkItemCount > 0)
                {
                    quiet.Restart();
                    cpu = Cpu();
                }
                else if (quiet.ElapsedMilliseconds >= QuietMs)
                {
                    var now = Cpu();
                    if (now - cpu < QuietMs / 4 && Runnable() == 0)
                        return;
                    quiet.Restart();
                    cpu = now;
                }
            }
        }

        // Threads of this process waiting for a CPU besides this one (Linux /proc): work not done yet, though a busy machine has not run it.
        private static int Runnable()
        {
            if (!Directory.Exists("/proc/self/task"))
                return 0;
            var n = 0;
            foreach (var task in Directory.GetDirectories("/proc/self/task"))
            {
                try
                {
                    var stat = File.ReadAllText(Path.Combine(task, "stat"));
                    if (stat[stat.LastIndexOf(')') + 2] == 'R')
                        n++;
                }
                catch (IOException)
                {
                }
            }
            return n - 1;
        }

        private static double Cpu()
        {
            using (var process = Process.GetCurrentProcess())
                return process.TotalProcessorTime.TotalMilliseconds;
        }

        private T Find<T>(string[] parts, int count) where T : View
        {
            if (parts.Length < count)
                throw new ArgumentException("Usage: " + Commands);
            var reference = parts[1];
            View view = null;
            if (reference.StartsWith("[") && reference.EndsWith("]") && int.TryParse(reference.Substring(1, reference.Length - 2), out var n))
                numbered.TryGetValue(n, out view);
            else if (reference.StartsWith("#"))
            {
                var name = reference.Substring(1);
                var id = int.TryParse(name, out var number) ? number : main.Resources.GetIdentifier(name, "id", null);
                view = id == 0 ? null : main.Top?.FindViewById(id);
            }
            if (view == null || !Shown(view))
                throw new ArgumentException("No view " + reference + " on this screen");
            return view as T ?? throw new ArgumentException(reference + " is a " + view.GetType().Name + ", not a " + typeof(T).Name);
        }

        private static bool Shown(View view)
        {
            for (; view != null; view = view.ParentGroup)
            {
                if (view.Visibility != ViewStates.Visible)
                    return false;
            }
            return true;
        }

        private static int Position(string text, int count)
        {
            if (!int.TryParse(text, out var position) || position < 0 || position >= count)
                throw new ArgumentException("Position must be 0 to " + (count - 1));
            return position;
        }

        // The app is stopped, as when its process is killed; its threads' posts go nowhere.
        public void Dispose()
        {
            main.Kill();
        }
    }

    // Counts the HTTP requests in flight in this process (System.Net.Http's diagnostic events).
    internal sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        private static int inFlight;
        private static IDisposable subscription;

        internal static int InFlight => Volatile.Read(ref inFlight);

        internal static void Start()
        {
            if (subscription == null)
                subscription = DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this);
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                Interlocked.Increment(ref inFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                Interlocked.Decrement(ref inFlight);
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }
    }
}
