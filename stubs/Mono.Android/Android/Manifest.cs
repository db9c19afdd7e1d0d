// Stand-in for the Android platform (Mono.Android): Android.Manifest permission names and the framework's own layout ids.
namespace Android
{
    public sealed class Manifest
    {
        /// <summary>
        /// Only these permission names are present; Android's Manifest.Permission has many more.
        /// </summary>
        public sealed class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string Bluetooth = "android.permission.BLUETOOTH";
            public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
            public const string BluetoothPrivileged = "android.permission.BLUETOOTH_PRIVILEGED";
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string Camera = "android.permission.CAMERA";
            public const string InstallPackages = "android.permission.INSTALL_PACKAGES";
            public const string Internet = "android.permission.INTERNET";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public sealed class Resource
    {
        /// <summary>
        /// Only these three framework layouts are present, unlike Android's full set.
        /// </summary>
        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}
