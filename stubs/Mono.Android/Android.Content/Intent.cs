// Stand-in for the Android platform (Mono.Android): intents, intent filters, broadcast receivers.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NewTask = 268435456,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionView = "android.intent.action.VIEW";

        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        // The activity class an explicit intent names.
        internal Type Component { get; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; private set; }

        public Intent PutExtra(string name, IParcelable value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, short value)
        {
            Extras[name] = value;
            return this;
        }

        public Java.Lang.Object GetParcelableExtra(string name) => Extras.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;

        public short GetShortExtra(string name, short defaultValue) => Extras.TryGetValue(name, out var v) && v is short s ? s : defaultValue;

        /// <summary>
        /// The MIME type is dropped here; Android keeps it with the data.
        /// </summary>
        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            return this;
        }

        /// <summary>
        /// Flags are ignored in this stub; Android adds them to the intent's flags.
        /// </summary>
        public Intent AddFlags(ActivityFlags flags) => this;

        public override string ToString() => "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "") + (Component != null ? "cmp=" + Component.Name + " " : "") + "}";
    }

    public class IntentFilter : Java.Lang.Object
    {
        internal readonly string Action;

        public IntentFilter(string action)
        {
            Action = action;
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }
}
