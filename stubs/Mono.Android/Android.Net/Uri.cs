// Stand-in for the Android platform (Mono.Android): android.net.Uri.
namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string value;

        private Uri(string value)
        {
            this.value = value;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        /// <summary>
        /// The path is not percent-encoded here, unlike Android's fromFile.
        /// </summary>
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public override string ToString() => value;
    }
}
