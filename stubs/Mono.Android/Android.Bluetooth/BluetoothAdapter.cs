// Stand-in for the Android platform (Mono.Android): the Bluetooth adapter, devices and manager; the simulated analyser comes with the gas-report job.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Bluetooth
{
    public enum BluetoothDeviceType
    {
        Unknown = 0,
        Classic = 1,
        Le = 2,
        Dual = 3,
    }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";

        public static BluetoothAdapter DefaultAdapter => throw new NotImplementedException();

        public bool IsEnabled => throw new NotImplementedException();

        public ICollection<BluetoothDevice> BondedDevices => throw new NotImplementedException();

        public bool Enable() => throw new NotImplementedException();

        public bool Disable() => throw new NotImplementedException();

        public bool StartDiscovery() => throw new NotImplementedException();

        public bool CancelDiscovery() => throw new NotImplementedException();
    }

    public sealed class BluetoothDevice : Java.Lang.Object, Android.OS.IParcelable
    {
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ExtraRssi = "android.bluetooth.device.extra.RSSI";

        public string Address => throw new NotImplementedException();

        public string Name => throw new NotImplementedException();

        public BluetoothDeviceType Type => throw new NotImplementedException();

        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback) => throw new NotImplementedException();
    }

    public sealed class BluetoothManager : Java.Lang.Object
    {
        public ProfileState GetConnectionState(BluetoothDevice device, ProfileType profile) => throw new NotImplementedException();
    }
}
