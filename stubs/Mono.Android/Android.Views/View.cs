// Stand-in for the Android platform (Mono.Android): View: id, tag, visibility, layout params, measuring, focus, background and its events.
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        Top = 48,
        CenterHorizontal = 1,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public Java.Lang.Object Tag { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public bool NestedScrollingEnabled { get; set; }
        public int PaddingTop { get; internal set; }
        public int PaddingBottom { get; internal set; }
        public int MeasuredHeight { get; private set; }
        public Drawable Background { get; private set; }
        public string ContentDescription { get; set; }

        internal ViewGroup ParentGroup;

        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<KeyEventArgs> KeyPress;

        public IBinder WindowToken => (Context as Activity)?.WindowToken;

        public bool IsFocused => (Context as Activity)?.CurrentFocus == this;

        public virtual bool PerformClick()
        {
            if (Click == null)
                return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public bool RequestFocus()
        {
            // Focusability is not checked here, so any visible view in an activity takes focus;
            // Android refuses views that are not focusable.
            if (!(Context is Activity activity) || Visibility != ViewStates.Visible)
                return false;
            activity.Focus(this);
            return true;
        }

        // A hardware key, on its way down or up: the key listener hears of it first and has consumed it unless it clears Handled (Xamarin's default is true).
        internal bool DispatchKey()
        {
            if (KeyPress == null)
                return false;
            var args = new KeyEventArgs { Handled = true };
            KeyPress(this, args);
            return args.Handled;
        }

        internal void OnFocusChanged(bool hasFocus)
        {
            FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
        }

        public void SetBackgroundDrawable(Drawable d)
        {
            Background = d;
        }

        public View FindViewById(int id) => FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View FindViewTraversal(int id) => id == Id ? this : null;

        // Only unspecified specs are asked for: the view takes the height it wants.
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The specs and the width are ignored here; Android's measure honours the specs and
            // also sets a measured width.
            MeasuredHeight = LayoutParameters != null && LayoutParameters.Height >= 0 ? LayoutParameters.Height : PaddingTop + ContentHeight() + PaddingBottom;
        }

        // The height the view's content needs; a plain view has none.
        internal virtual int ContentHeight() => 0;

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public bool Handled { get; set; }
        }
    }
}
