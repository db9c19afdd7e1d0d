// Stand-in for the Android platform (Mono.Android): Context, served by the app process (ActivityThread).
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string BluetoothService = "bluetooth";
        public const string InputMethodService = "input_method";
        public const string TelephonyService = "phone";

        internal ActivityThread Main;

        public virtual Context ApplicationContext => Main.Application;
        public virtual Resources Resources => Main.Resources;
        public virtual PackageManager PackageManager => new PackageManager(Main);
        public virtual string PackageName => Main.PackageName;

        public virtual Java.Lang.Object GetSystemService(string name) => Main.GetSystemService(name);

        /// <summary>
        /// Every permission counts as granted in this stub; Android reports whether the app
        /// actually holds it.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;

        public virtual void StartActivity(Intent intent)
        {
            Main.StartActivity(this as Activity, intent, -1);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Main.RegisterReceiver(this, receiver, filter);
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            Main.UnregisterReceiver(receiver);
        }
    }
}
