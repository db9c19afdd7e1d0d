// Stand-in for the Android platform (Mono.Android): the app's resources: ids from its Resource class (by reflection), strings and arrays from Resources/values/*.xml, layouts from Resources/layout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        private readonly string folder;
        private readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        private readonly Dictionary<string, string[]> arrays = new Dictionary<string, string[]>();
        private int nextId = 0x7f200000;

        internal Resources(Assembly app, string folder)
        {
            this.folder = folder;
            var resource = app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            foreach (var type in resource.GetNestedTypes())
            {
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var value = (int)field.GetValue(null);
                    names[value] = type.Name.ToLowerInvariant() + "/" + field.Name;
                    ids[type.Name.ToLowerInvariant() + "/" + field.Name] = value;
                }
            }
            var values = Path.Combine(folder, "values");
            foreach (var file in Directory.Exists(values) ? Directory.GetFiles(values, "*.xml") : new string[0])
            {
                foreach (var e in XDocument.Load(file).Root.Elements())
                {
                    var name = (string)e.Attribute("name");
                    // Only runs of whitespace are collapsed here; Android's resource compiler also
                    // resolves escapes such as \' and \n and quoted text.
                    if (e.Name.LocalName == "string")
                        strings[name] = Regex.Replace(e.Value.Trim(), @"\s+", " ");
                    else if (e.Name.LocalName == "string-array")
                        arrays[name] = e.Elements("item").Select(i => i.Value).ToArray();
                }
            }
        }

        /// <summary>
        /// Density is fixed at 2.625 in this stub; Android reports the device's own screen density.
        /// </summary>
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { Density = 2.625f };

        public string GetString(int id)
        {
            var name = Name(id, "string");
            return strings.TryGetValue(name, out var s) ? s : throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        }

        public string[] GetStringArray(int id) => StringArray(Name(id, "array"));

        internal string[] StringArray(string name) => arrays.TryGetValue(name, out var a) ? a.Select(Text).ToArray() : throw new NotFoundException("Array resource " + name);

        public string GetResourceEntryName(int resid) => names.TryGetValue(resid, out var n) ? n.Substring(n.IndexOf('/') + 1) : throw new NotFoundException("Unable to find resource ID #0x" + resid.ToString("x"));

        /// <summary>
        /// defPackage is ignored here; Android uses it for names that carry no package, and also
        /// accepts a "package:type/name" form in name.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) => ids.TryGetValue(defType + "/" + name, out var v) ? v : 0;

        // A layout attribute's text: "@string/name" is looked up, anything else is literal.
        internal string Text(string value)
        {
            if (value != null && value.StartsWith("@string/"))
                return strings.TryGetValue(value.Substring(8), out var s) ? s : throw new NotFoundException(value);
            return value;
        }

        // The id of "@+id/name" or "@id/name"; a name the code does not read gets a new id, as the build would give it.
        internal int Id(string reference)
        {
            var key = "id/" + reference.Substring(reference.IndexOf('/') + 1);
            if (!ids.TryGetValue(key, out var id))
            {
                id = nextId++;
                ids[key] = id;
                names[id] = key;
            }
            return id;
        }

        internal XElement Layout(int id)
        {
            var name = Name(id, "layout");
            var file = Directory.GetFiles(Path.Combine(folder, "layout")).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            return file != null ? XDocument.Load(file, LoadOptions.SetLineInfo).Root : throw new NotFoundException("Layout resource " + name);
        }

        private string Name(int id, string type)
        {
            if (names.TryGetValue(id, out var n) && n.StartsWith(type + "/"))
                return n.Substring(type.Length + 1);
            throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
