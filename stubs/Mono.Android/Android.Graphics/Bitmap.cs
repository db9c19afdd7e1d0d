// Stand-in for the Android platform (Mono.Android): bitmaps; decoding, scaling and encoding come with the photo job.
using System;
using System.IO;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        public int Width => throw new NotImplementedException();
        public int Height => throw new NotImplementedException();

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => throw new NotImplementedException();

        public bool Compress(CompressFormat format, int quality, Stream stream) => throw new NotImplementedException();

        public sealed class CompressFormat : Java.Lang.Object
        {
            private CompressFormat()
            {
            }

            public static readonly CompressFormat Jpeg = new CompressFormat();
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeFile(string pathName) => throw new NotImplementedException();

        public static Bitmap DecodeFile(string pathName, Options opts) => throw new NotImplementedException();

        public class Options : Java.Lang.Object
        {
            public int InSampleSize { get; set; }
            public bool InJustDecodeBounds { get; set; }
        }
    }
}
