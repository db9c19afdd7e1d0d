// Stand-in for the Android platform (Mono.Android): display metrics of the host's phone.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
    }
}
