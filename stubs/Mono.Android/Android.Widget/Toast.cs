// Stand-in for the Android platform (Mono.Android): toasts, shown on the host's screen.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        private readonly Context context;
        private readonly string text;

        private Toast(Context context, string text)
        {
            this.context = context;
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text);

        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context, context.Resources.GetString(resId));

        /// <summary>
        /// Ignored here, as is the duration; on Android they set a toast's place and time.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        public void Show()
        {
            context.Main.ShowToast(text);
        }
    }
}
