// Stand-in for the Android platform (Mono.Android): shared preferences kept in an XML file in the host's data folder (shared_prefs/<package>_preferences.xml, Android's format).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;

namespace Android.Preferences
{
    public sealed class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => context.Main.Preferences(context.PackageName + "_preferences");
    }

    internal sealed class SharedPreferences : ISharedPreferences
    {
        private readonly string file;
        private readonly Dictionary<string, string> values;

        internal SharedPreferences(string file)
        {
            this.file = file;
            // Only string entries are read here, and Apply writes back only those; Android's file
            // also holds int, boolean, long, float and set entries.
            values = File.Exists(file) ? XDocument.Load(file).Root.Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value) : new Dictionary<string, string>();
        }

        public string GetString(string key, string defValue)
        {
            lock (values)
                return values.TryGetValue(key, out var v) ? v : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private sealed class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences prefs;
            private readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            internal Editor(SharedPreferences prefs)
            {
                this.prefs = prefs;
            }

            // A null value removes the key, as on Android.
            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes[key] = value;
                return this;
            }

            /// <summary>
            /// Writes the file at once; Android's apply writes it in the background.
            /// </summary>
            public void Apply()
            {
                lock (prefs.values)
                {
                    foreach (var change in changes)
                    {
                        if (change.Value == null)
                            prefs.values.Remove(change.Key);
                        else
                            prefs.values[change.Key] = change.Value;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(prefs.file));
                    new XElement("map", prefs.values.Select(v => new XElement("string", new XAttribute("name", v.Key), v.Value))).Save(prefs.file);
                }
            }
        }
    }
}
