// The start: draws the phone's screen as text: the current activity's shown views in tree order, an open dialog, and the toasts since the last screen.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace AndroidHost
{
    public partial class Phone
    {
        private readonly Dictionary<int, View> numbered = new Dictionary<int, View>();

        public string Screen()
        {
            var s = new StringBuilder();
            numbered.Clear();
            var top = main.Top;
            if (main.Crash != null)
                s.Append("== The app has stopped ==\n").Append(main.Crash.GetType().FullName).Append(": ").Append(main.Crash.Message).Append('\n');
            else if (top == null)
                s.Append("== Home screen ==\n");
            else
            {
                s.Append("== ").Append(top.GetType().Name).Append(" ==\n");
                Draw(s, top.Content, "", true);
                foreach (var dialog in main.Dialogs.OfType<AlertDialog>().Where(d => d.Context == top))
                {
                    s.Append("Dialog: ").Append(dialog.Title).Append('\n');
                    if (dialog.Message != null)
                        s.Append("  ").Append(dialog.Message).Append('\n');
                    s.Append("  yes: ").Append(dialog.Positive.Text).Append("   no: ").Append(dialog.Negative.Text).Append('\n');
                }
            }
            lock (main.Toasts)
            {
                foreach (var toast in main.Toasts)
                    s.Append("Toast: ").Append(toast).Append('\n');
                main.Toasts.Clear();
            }
            return s.ToString();
        }

        // One line a view; plain layouts without an id only group their children. List rows follow their list, unnumbered.
        private void Draw(StringBuilder s, View view, string indent, bool number)
        {
            if (view == null || view.Visibility != ViewStates.Visible || view is Space)
                return;
            var group = view as ViewGroup;
            var line = group == null || view.Id != -1 || view is AdapterView || view is WebView;
            var inner = indent;
            if (line)
            {
                s.Append(indent);
                if (number)
                {
                    numbered[numbered.Count + 1] = view;
                    s.Append('[').Append(numbered.Count).Append("] ");
                }
                else
                    s.Append("- ");
                s.Append(view.GetType().Name);
                if (view.Id != -1)
                    s.Append(" #").Append(IdName(view.Id));
                s.Append(State(view, indent)).Append('\n');
                inner = indent + "  ";
            }
            if (view is ListView list && list.Adapter != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    s.Append(inner).Append("row ").Append(i).Append(":\n");
                    Draw(s, list.Adapter.GetView(i, null, list), inner + "  ", false);
                }
            }
            else if (group != null && !(view is AdapterView))
            {
                for (int i = 0; i < group.ChildCount; i++)
                    Draw(s, group.GetChildAt(i), inner, number);
            }
        }

        private string IdName(int id)
        {
            try
            {
                return main.Resources.GetResourceEntryName(id);
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return id.ToString();
            }
        }

        private static string State(View view, string indent)
        {
            var s = new StringBuilder();
            switch (view)
            {
                case CompoundButton b:
                    s.Append(b.Checked ? " [x]" : " [ ]");
                    if (b.Text.Length > 0)
                        s.Append(' ').Append(Quote(b.Text, indent));
                    break;
                case TextView t:
                    s.Append(' ').Append(Quote(t.Password ? new string('*', t.Text.Length) : t.Text, indent));
                    if (t.Text.Length == 0 && t.Hint != null)
                        s.Append(" hint ").Append(Quote(t.Hint, indent));
                    if (t.IsFocused)
                        s.Append(" (focus)");
                    break;
                case Spinner sp:
                    s.Append(' ').Append(Quote(sp.SelectedItem?.ToString() ?? "", indent)).Append(" of:");
                    for (int i = 0; i < sp.Count; i++)
                        s.Append(i == 0 ? " " : " | ").Append(i).Append(' ').Append(sp.Adapter.GetItem(i));
                    break;
                case ListView l:
                    s.Append(' ').Append(l.Count).Append(" rows");
                    break;
                case ProgressBar p:
                    s.Append(" progress ").Append(p.Progress).Append('/').Append(p.Max);
                    break;
                case ImageView i when i.Bitmap != null:
                    s.Append(" bitmap ").Append(i.Bitmap.Width).Append('x').Append(i.Bitmap.Height);
                    break;
                case WebView w when w.PageText != null:
                    s.Append(' ').Append(Quote(w.PageText, indent));
                    break;
            }
            if (view.ContentDescription != null)
                s.Append(' ').Append(Quote(view.ContentDescription, indent));
            if (view.Background is ShapeDrawable shape)
                s.Append(" color=#").Append(shape.Paint.Color.R.ToString("X2")).Append(shape.Paint.Color.G.ToString("X2")).Append(shape.Paint.Color.B.ToString("X2"));
            return s.ToString();
        }

        // Quoted text; its further lines go on lines of their own, indented under the view.
        private static string Quote(string text, string indent) => "\"" + text.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", "\n" + indent + "    ") + "\"";
    }
}
