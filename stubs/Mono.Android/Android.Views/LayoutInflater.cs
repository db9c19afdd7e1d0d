// Stand-in for the Android platform (Mono.Android): LayoutInflater: builds real views from Resources/layout/*.axml (element = widget class, android: attributes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        private static readonly Dictionary<string, Type> classes = typeof(View).Assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract).ToDictionary(t => t.Name);
        private readonly Context context;

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // These platform layouts become a bare TextView with no id here; Android's carry the
            // id android.R.id.text1.
            var view = resource == Android.Resource.Layout.SimpleListItem1 || resource == Android.Resource.Layout.SimpleSpinnerItem || resource == Android.Resource.Layout.SimpleSpinnerDropDownItem
                ? new TextView(context)
                : Create(context.Resources.Layout(resource));
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View Create(XElement e)
        {
            var res = context.Resources;
            // Only simple class names of views in this assembly resolve here; Android also takes
            // full class names and the include and merge tags.
            if (!classes.TryGetValue(e.Name.LocalName, out var type))
                throw new Java.Lang.RuntimeException("Binary XML file line #" + ((IXmlLineInfo)e).LineNumber + ": Error inflating class " + e.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, context);
            Apply(view, e, res);
            foreach (var child in e.Elements())
                ((ViewGroup)view).AddView(Create(child));
            return view;
        }

        private static void Apply(View view, XElement e, Resources res)
        {
            foreach (var a in e.Attributes().Where(a => a.Name.Namespace == A))
            {
                var v = a.Value;
                switch (a.Name.LocalName)
                {
                    case "id": view.Id = res.Id(v); break;
                    case "text": ((TextView)view).Text = res.Text(v); break;
                    case "hint": ((TextView)view).Hint = res.Text(v); break;
                    case "inputType": ((TextView)view).Password = v.Contains("Password"); break;
                    case "visibility": view.Visibility = v == "gone" ? ViewStates.Gone : ViewStates.Visible; break;
                    case "orientation": ((LinearLayout)view).Orientation = v == "vertical" ? Orientation.Vertical : Orientation.Horizontal; break;
                    case "layout_width": view.LayoutParameters = new ViewGroup.LayoutParams(Size(v, res), view.LayoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent); break;
                    case "layout_height": view.LayoutParameters = new ViewGroup.LayoutParams(view.LayoutParameters?.Width ?? ViewGroup.LayoutParams.WrapContent, Size(v, res)); break;
                    // Padding sets only top and bottom here; Android applies it to all four sides.
                    case "padding": view.PaddingTop = view.PaddingBottom = Size(v, res); break;
                    case "contentDescription": view.ContentDescription = res.Text(v); break;
                    case "entries": ((Spinner)view).Adapter = new ArrayAdapter(view.Context, Android.Resource.Layout.SimpleSpinnerItem, res.StringArray(v.Substring(v.IndexOf('/') + 1))); break;
                }
            }
        }

        // "match_parent", "wrap_content", or a dimension in dp.
        private static int Size(string value, Resources res)
        {
            if (value == "match_parent")
                return ViewGroup.LayoutParams.MatchParent;
            if (value == "wrap_content")
                return ViewGroup.LayoutParams.WrapContent;
            var number = float.Parse(new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), System.Globalization.CultureInfo.InvariantCulture);
            return (int)(number * res.DisplayMetrics.Density + 0.5f);
        }
    }
}
