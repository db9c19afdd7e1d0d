// Stand-in for the Android platform (Mono.Android): the app process: its main (UI) thread's message queue, activity stack and lifecycle, broadcasts, toasts, dialogs, preferences and system services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Preferences;

namespace Android.App
{
    internal sealed class ActivityThread
    {
        private readonly Queue<Action> queue = new Queue<Action>();
        private readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
        private readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        private readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences>();

        internal ActivityThread(string dataDir, Assembly app)
        {
            DataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(DataDir);
            var appDir = Path.GetDirectoryName(app.Location);
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var manifest = XDocument.Load(Path.Combine(appDir, "Properties", "AndroidManifest.xml")).Root;
            PackageName = (string)manifest.Attribute("package");
            VersionName = (string)manifest.Attribute(android + "versionName");
            MainThread = Thread.CurrentThread;
            Current = this;
            Android.Runtime.ResourceIdManager.UpdateIdValues();
            Resources = new Resources(app, Path.Combine(appDir, "Resources"));
            Application = new Application { Main = this };
        }

        internal static ActivityThread Current { get; private set; }

        internal string DataDir { get; }
        internal string PackageName { get; }
        internal string VersionName { get; }
        internal Thread MainThread { get; }
        internal Resources Resources { get; }
        internal Application Application { get; }

        internal readonly List<Activity> Stack = new List<Activity>();
        internal readonly List<Dialog> Dialogs = new List<Dialog>();
        internal readonly List<string> Toasts = new List<string>();

        // Activities of other apps, by the intent action they answer (the host fills this).
        internal readonly Dictionary<string, Type> OtherApps = new Dictionary<string, Type>();

        // The exception that stopped the app, as an uncaught exception on the main thread does.
        internal Exception Crash { get; private set; }

        internal Activity Top => Stack.Count > 0 ? Stack[Stack.Count - 1] : null;

        internal bool IsMainThread => Thread.CurrentThread == MainThread;

        private bool dead;

        internal void Post(Action action)
        {
            lock (queue)
            {
                if (Crash != null || dead)
                    return;
                queue.Enqueue(action);
                Monitor.PulseAll(queue);
            }
        }

        // Runs the next message, waiting up to timeoutMs for one; false when none came.
        internal bool RunOne(int timeoutMs)
        {
            Action action;
            lock (queue)
            {
                if (queue.Count == 0 && timeoutMs > 0)
                    Monitor.Wait(queue, timeoutMs);
                if (queue.Count == 0)
                    return false;
                action = queue.Dequeue();
            }
            var outer = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context ??= new MainContext(this));
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Console.Error.WriteLine("FATAL EXCEPTION: main\n" + e);
                lock (queue)
                {
                    // After an uncaught exception the stub records it, drops queued and later
                    // posts, and clears the activities, dialogs and receivers, but the process
                    // keeps running; Android ends the app's process instead.
                    Crash = e;
                    queue.Clear();
                }
                Stack.Clear();
                Dialogs.Clear();
                receivers.Clear();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(outer);
            }
            return true;
        }

        // Code on the main thread sees the UI context, as Xamarin sets on the looper: its awaits resume on the main thread.
        private MainContext context;

        private sealed class MainContext : SynchronizationContext
        {
            private readonly ActivityThread main;

            internal MainContext(ActivityThread main)
            {
                this.main = main;
            }

            public override void Post(SendOrPostCallback d, object state) => main.Post(() => d(state));
        }

        // The process ends: nothing more runs on its main thread.
        internal void Kill()
        {
            lock (queue)
            {
                dead = true;
                queue.Clear();
            }
        }

        internal void StartActivity(Activity caller, Intent intent, int requestCode)
        {
            var type = intent.Component;
            // Only an explicit component or an action listed in OtherApps resolves here; Android
            // matches the intent against the declared intent filters of all installed activities,
            // including categories and data.
            if (type == null && (intent.Action == null || !OtherApps.TryGetValue(intent.Action, out type)))
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            Post(() => Launch(type, intent, requestCode >= 0 ? caller : null, requestCode));
        }

        private void Launch(Type type, Intent intent, Activity caller, int requestCode)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Attach(this, intent, caller, requestCode);
            if (Top != null)
                Pause(Top);
            Stack.Add(activity);
            // Saved state is always null here, and only OnCreate, OnResume, OnPause and OnDestroy
            // are called; Android also calls OnStart and OnStop and can pass a saved bundle.
            activity.OnCreate(null);
            if (activity.IsFinishing)
                FinishActivity(activity);
            else
                Resume(activity);
        }

        internal void FinishActivity(Activity activity)
        {
            if (!Stack.Contains(activity))
                return;
            var wasTop = activity == Top;
            Pause(activity);
            Stack.Remove(activity);
            Dialogs.RemoveAll(d => d.Context == activity);
            if (activity.Caller != null)
                activity.Caller.PendingResult = (activity.RequestCode, activity.ResultCode, activity.ResultData);
            if (wasTop && Top != null)
                Resume(Top);
            activity.OnDestroy();
        }

        private void Pause(Activity activity)
        {
            if (!activity.Resumed)
                return;
            activity.Resumed = false;
            activity.OnPause();
        }

        private void Resume(Activity activity)
        {
            if (activity.PendingResult.HasValue)
            {
                var (code, result, data) = activity.PendingResult.Value;
                activity.PendingResult = null;
                activity.OnActivityResult(code, result, data);
            }
            activity.Resumed = true;
            activity.OnResume();
            if (activity.CurrentFocus == null)
                activity.FirstEditText(activity.Content)?.RequestFocus();
        }

        internal void Back()
        {
            var dialog = Dialogs.LastOrDefault(d => d.Context == Top);
            if (dialog != null)
                dialog.Dismiss();
            else
                Top?.OnBackPressed();
        }

        internal void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
                receivers.Add((context, receiver, filter));
        }

        internal void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
            }
        }

        // Delivers a broadcast to the matching receivers on the main thread, after the caller returns.
        internal void SendBroadcast(Intent intent)
        {
            lock (receivers)
            {
                // A receiver matches on its filter's single action alone; Android's intent filters
                // can hold several actions and also test categories and data.
                foreach (var r in receivers.Where(r => r.Filter.Action == intent.Action).ToList())
                {
                    Post(() =>
                    {
                        bool registered;
                        lock (receivers)
                            registered = receivers.Contains(r);
                        if (registered)
                            r.Receiver.OnReceive(r.Context, intent);
                    });
                }
            }
        }

        internal void ShowToast(string text)
        {
            lock (Toasts)
                Toasts.Add(text);
        }

        internal Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    switch (name)
                    {
                        case Context.TelephonyService: service = new Android.Telephony.TelephonyManager(); break;
                        case Context.InputMethodService: service = new Android.Views.InputMethods.InputMethodManager(); break;
                        case Context.BluetoothService: service = new Android.Bluetooth.BluetoothManager(); break;
                        // Only these three services exist here, and any other name gives null;
                        // Android returns its own service object for each standard service name.
                        default: return null;
                    }
                    services[name] = service;
                }
                return service;
            }
        }

        internal ISharedPreferences Preferences(string name)
        {
            lock (preferences)
            {
                if (!preferences.TryGetValue(name, out var prefs))
                    preferences[name] = prefs = new SharedPreferences(Path.Combine(DataDir, "shared_prefs", name + ".xml"));
                return prefs;
            }
        }
    }
}
