// Stand-in for the Android platform (Mono.Android): Activity, its attribute, Application and Result; lifecycle calls come from ActivityThread.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
    }

    public class Application : Context
    {
    }

    public class Activity : Context
    {
        private readonly IBinder token = new Binder();
        private View focused;

        internal Activity Caller;
        internal int RequestCode;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal (int, Result, Intent)? PendingResult;
        internal bool Resumed;
        internal View Content;

        internal void Attach(ActivityThread main, Intent intent, Activity caller, int requestCode)
        {
            Main = main;
            Intent = intent;
            Caller = caller;
            RequestCode = requestCode;
        }

        public Intent Intent { get; private set; }

        public bool IsFinishing { get; private set; }

        public View CurrentFocus => focused;

        public virtual LayoutInflater LayoutInflater => new LayoutInflater(this);

        internal IBinder WindowToken => token;

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        protected internal virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.Inflate(layoutResID, null, false));
        }

        public virtual void SetContentView(View view)
        {
            Content = view;
            focused = null;
        }

        public View FindViewById(int id) => Content?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RunOnUiThread(Action action)
        {
            if (Main.IsMainThread)
                action();
            else
                Main.Post(action);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            Main.StartActivity(this, intent, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            ResultCode = resultCode;
        }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Main.Post(() => Main.FinishActivity(this));
        }

        /// <summary>
        /// The body is empty, so no permission dialog appears and no result callback follows;
        /// Android asks the user and then reports the grant results through
        /// OnRequestPermissionsResult.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
        }

        // Moves the focus; the view that had it hears that first.
        internal void Focus(View view)
        {
            var old = focused;
            if (old == view)
                return;
            focused = view;
            old?.OnFocusChanged(false);
            view.OnFocusChanged(true);
        }

        internal EditText FirstEditText(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return null;
            if (view is EditText editText)
                return editText;
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    var found = FirstEditText(group.GetChildAt(i));
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }
}
