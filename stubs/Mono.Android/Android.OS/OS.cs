// Stand-in for the Android platform (Mono.Android): Android.OS (bundle, build version, storage folders under the host's data folder, strict mode, binder).
using System.IO;
using Android.App;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
    }

    public interface IParcelable
    {
    }

    public interface IBinder
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public enum BuildVersionCodes
    {
        M = 23,
        UpsideDownCake = 34,
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;
        }
    }

    public static class Environment
    {
        public static string DirectoryPictures => "Pictures";

        // Shared storage is a folder in the host's data folder; it and its standard folders exist, as on a phone.
        public static Java.IO.File ExternalStorageDirectory => Folder("sdcard");

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => Folder(Path.Combine("sdcard", type));

        private static Java.IO.File Folder(string relative)
        {
            var path = Path.Combine(ActivityThread.Current.DataDir, relative);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public sealed class StrictMode : Java.Lang.Object
    {
        public static void SetVmPolicy(VmPolicy policy)
        {
        }

        public sealed class VmPolicy : Java.Lang.Object
        {
            private VmPolicy()
            {
            }

            public sealed class Builder : Java.Lang.Object
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}
