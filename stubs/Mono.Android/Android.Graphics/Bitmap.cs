// Stand-in for the Android platform (Mono.Android): bitmaps decoded, scaled and JPEG-encoded through SkiaSharp.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        private SKBitmap pixels;

        internal Bitmap(SKBitmap pixels)
        {
            this.pixels = pixels;
            Width = pixels.Width;
            Height = pixels.Height;
        }

        public int Width { get; }
        public int Height { get; }

        internal SKBitmap Pixels => pixels ?? throw new ObjectDisposedException(nameof(Bitmap));

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0)
                throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            var sampling = filter ? new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None) : new SKSamplingOptions(SKFilterMode.Nearest);
            return new Bitmap(src.Pixels.Resize(src.Pixels.Info.WithSize(dstWidth, dstHeight), sampling));
        }

        public bool Compress(CompressFormat format, int quality, Stream stream) => Pixels.Encode(stream, format.Format, quality);

        protected override void Dispose(bool disposing)
        {
            pixels?.Dispose();
            pixels = null;
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            internal readonly SKEncodedImageFormat Format;

            private CompressFormat(SKEncodedImageFormat format)
            {
                Format = format;
            }

            public static readonly CompressFormat Jpeg = new CompressFormat(SKEncodedImageFormat.Jpeg);
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        // Null when the file is missing or no image, as on Android; a sample size takes every n-th pixel each way (n rounded down to a power of 2).
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            // InJustDecodeBounds is ignored here, so a full bitmap always comes back; Android then
            // returns null and only reports the image's size in the options.
            var decoded = SKBitmap.Decode(pathName);
            if (decoded == null)
                return null;
            int sample = 1;
            while (opts != null && sample * 2 <= opts.InSampleSize)
                sample *= 2;
            if (sample == 1)
                return new Bitmap(decoded);
            using (decoded)
                return new Bitmap(decoded.Resize(decoded.Info.WithSize(Math.Max(1, decoded.Width / sample), Math.Max(1, decoded.Height / sample)), new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None)));
        }

        public class Options : Java.Lang.Object
        {
            public int InSampleSize { get; set; }
            public bool InJustDecodeBounds { get; set; }
        }
    }
}
