// Stand-in for the Android platform (Mono.Android): dialogs; a shown dialog sits over its activity until a button or back dismisses it.
using System;
using Android.Content;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public virtual void Show()
        {
            if (!Context.Main.Dialogs.Contains(this))
                Context.Main.Dialogs.Add(this);
        }

        public virtual void Dismiss()
        {
            Context.Main.Dialogs.Remove(this);
        }
    }

    public class AlertDialog : Dialog
    {
        internal string Title;
        internal string Message;
        internal (string Text, EventHandler<DialogClickEventArgs> Handler) Positive;
        internal (string Text, EventHandler<DialogClickEventArgs> Handler) Negative;

        private AlertDialog(Context context) : base(context)
        {
        }

        // A tap on a button: the dialog closes and the button's handler runs.
        internal void Press(bool positive)
        {
            Dismiss();
            var button = positive ? Positive : Negative;
            button.Handler?.Invoke(this, new DialogClickEventArgs());
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog dialog;

            public Builder(Context context)
            {
                dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Positive = (text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Negative = (text, handler);
                return this;
            }

            /// <summary>
            /// Create hands back the one dialog this builder fills in, so every call returns the
            /// same instance and later setters still change it; on Android each Create builds a new
            /// dialog.
            /// </summary>
            public AlertDialog Create() => dialog;
        }
    }
}
