// Stand-in for the Android platform (Mono.Android): package info read from the app's AndroidManifest.xml; permissions are granted.
using Android.App;

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
    }

    public enum PackageInfoFlags
    {
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        private readonly ActivityThread main;

        internal PackageManager(ActivityThread main)
        {
            this.main = main;
        }

        /// <summary>
        /// Flags are ignored and only VersionName is set, where Android fills every basic package
        /// field.
        /// </summary>
        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != main.PackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { VersionName = main.VersionName };
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}
