/*
 * Static slots shared app-wide for one file, directory and bitmap.
 */
using Android.Graphics;
using Java.IO;

namespace JalsaBex.AppCode
{
    public static class App
    {

        public static File _file;
        public static File _dir;
        public static Bitmap bitmap;

    }
}
