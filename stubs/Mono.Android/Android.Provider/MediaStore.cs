// Stand-in for the Android platform (Mono.Android): MediaStore intent names.
namespace Android.Provider
{
    public sealed class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
