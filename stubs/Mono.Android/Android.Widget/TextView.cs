// Stand-in for the Android platform (Mono.Android): TextView and the widgets built on it (EditText, Button, compound buttons).
using System;
using System.Linq;
using Android.Content;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string text = "";

        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        // Setting the text tells the watchers, as setText does: the whole old text was replaced by the new one.
        public string Text
        {
            get => text;
            set => Change(value ?? "", 0, text.Length);
        }

        // Text typed in at the end: the watchers hear that it came at the old end, replacing none.
        internal void Insert(string added) => Change(text + added, text.Length, 0);

        // The text from start on, before characters of it, was replaced by the rest of the new text.
        private void Change(string newText, int start, int before)
        {
            text = newText;
            TextChanged?.Invoke(this, new TextChangedEventArgs(text, start, before, text.Length - start));
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
        }

        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; }
        internal bool Password;

        // Lines of the default 14sp text, at about 1.17 times the text size each.
        internal override int ContentHeight() => (text.Count(c => c == '\n') + 1) * (int)(14 * Context.Resources.DisplayMetrics.Density * 1.17f + 0.5f);
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        // One key pressed and released; a key the listener did not consume types its character at the end of the text (Enter is '\n').
        internal void PressKey(char key)
        {
            if (!DispatchKey())
                Insert(key.ToString());
            DispatchKey();
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public abstract class CompoundButton : Button
    {
        private bool isChecked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public virtual bool Checked
        {
            get => isChecked;
            set => isChecked = value;
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        // A tap toggles, then the click listeners run.
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public override bool Checked
        {
            get => base.Checked;
            set
            {
                base.Checked = value;
                if (value && ParentGroup is RadioGroup group)
                    group.Exclude(this);
            }
        }

        // A tap checks a radio button; it cannot uncheck it.
        public override void Toggle()
        {
            if (!Checked)
                Checked = true;
        }
    }
}
