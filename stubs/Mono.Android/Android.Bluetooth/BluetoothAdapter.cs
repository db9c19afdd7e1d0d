// Stand-in for the Android platform (Mono.Android): the Bluetooth adapter (on/off, discovery of the one simulated analyser, the stack's callback thread), devices and manager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.App;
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

        private static readonly object gate = new object();
        private static BluetoothAdapter current;
        private readonly ActivityThread main;
        private readonly Queue<(int Delay, Action Action)> work = new Queue<(int, Action)>();
        private bool working;
        private int discovery;
        internal readonly List<BluetoothGatt> Clients = new List<BluetoothGatt>();

        private BluetoothAdapter(ActivityThread main)
        {
            this.main = main;
            Analyser = new BluetoothDevice(this, new Analyser());
        }

        // The analyser in range.
        internal BluetoothDevice Analyser { get; }

        // The phone's adapter (one for each app process), on.
        public static BluetoothAdapter DefaultAdapter
        {
            get
            {
                lock (gate)
                {
                    if (current == null || current.main != ActivityThread.Current)
                        current = new BluetoothAdapter(ActivityThread.Current);
                    return current;
                }
            }
        }

        public bool IsEnabled { get; private set; } = true;

        // Nothing is paired: the analyser asks for no security and the app never bonds.
        public ICollection<BluetoothDevice> BondedDevices => new List<BluetoothDevice>();

        public bool Enable()
        {
            IsEnabled = true;
            return true;
        }

        // Turning off ends discovery and drops every link.
        public bool Disable()
        {
            IsEnabled = false;
            CancelDiscovery();
            lock (Clients)
            {
                foreach (var gatt in Clients)
                    gatt.Drop();
            }
            return true;
        }

        // The analyser answers the inquiry a few times; each answer is broadcast after this call returns.
        public bool StartDiscovery()
        {
            if (!IsEnabled)
                return false;
            var run = Interlocked.Increment(ref discovery);
            new Thread(() =>
            {
                for (int i = 0; i < 3; i++)
                {
                    Thread.Sleep(50);
                    if (Volatile.Read(ref discovery) != run)
                        return;
                    var found = new Intent(BluetoothDevice.ActionFound);
                    found.PutExtra(BluetoothDevice.ExtraDevice, Analyser);
                    found.PutExtra(BluetoothDevice.ExtraRssi, Analyser.Peripheral.Rssi);
                    main.SendBroadcast(found);
                }
            }) { IsBackground = true }.Start();
            return true;
        }

        public bool CancelDiscovery()
        {
            Interlocked.Increment(ref discovery);
            return true;
        }

        // Runs the action on the stack's callback thread after delay ms, in order with the others; an exception there ends the app, as on a phone.
        internal void Later(int delay, Action action)
        {
            lock (work)
            {
                work.Enqueue((delay, action));
                if (working)
                    return;
                working = true;
            }
            new Thread(() =>
            {
                while (true)
                {
                    (int Delay, Action Action) next;
                    lock (work)
                    {
                        if (work.Count == 0 || ActivityThread.Current != main)
                        {
                            work.Clear();
                            working = false;
                            return;
                        }
                        next = work.Dequeue();
                    }
                    Thread.Sleep(next.Delay);
                    try
                    {
                        next.Action();
                    }
                    catch (Exception e)
                    {
                        main.Post(() => ExceptionDispatchInfo.Throw(e));
                    }
                }
            }) { IsBackground = true, Name = "Binder:bluetooth" }.Start();
        }
    }

    public sealed class BluetoothDevice : Java.Lang.Object, Android.OS.IParcelable
    {
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ExtraRssi = "android.bluetooth.device.extra.RSSI";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";

        private readonly BluetoothAdapter adapter;

        internal BluetoothDevice(BluetoothAdapter adapter, Analyser peripheral)
        {
            this.adapter = adapter;
            Peripheral = peripheral;
        }

        internal Analyser Peripheral { get; }

        public string Address => Peripheral.Address;

        public string Name => Peripheral.Name;

        public BluetoothDeviceType Type => BluetoothDeviceType.Le;

        // Starts connecting at once (the device is in range); null while Bluetooth is off, as the stack gives no GATT service then.
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            if (!adapter.IsEnabled)
                return null;
            var gatt = new BluetoothGatt(adapter, this, callback);
            lock (adapter.Clients)
                adapter.Clients.Add(gatt);
            gatt.Connect();
            return gatt;
        }
    }

    public sealed class BluetoothManager : Java.Lang.Object
    {
        // Connected while some GATT client has the link up, else disconnected (as the stack's list of connected devices says).
        public ProfileState GetConnectionState(BluetoothDevice device, ProfileType profile)
        {
            var adapter = BluetoothAdapter.DefaultAdapter;
            lock (adapter.Clients)
                return adapter.Clients.Any(g => g.Device == device && g.State == ProfileState.Connected) ? ProfileState.Connected : ProfileState.Disconnected;
        }
    }
}
