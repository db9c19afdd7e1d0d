// Stand-in for the Android platform (Mono.Android): the telephony service of a current phone, which withholds the device id.
namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public virtual string DeviceId => throw new Java.Lang.SecurityException("getDeviceId: The calling app does not meet the requirements to access device identifiers.");
    }
}
