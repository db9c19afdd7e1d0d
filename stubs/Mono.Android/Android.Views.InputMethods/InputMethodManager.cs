// Stand-in for the Android platform (Mono.Android): the input method service; the host has no soft keyboard, so there is none to hide.
using Android.OS;

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        NotAlways = 2,
    }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}
