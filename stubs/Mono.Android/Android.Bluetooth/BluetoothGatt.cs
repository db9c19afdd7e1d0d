// Stand-in for the Android platform (Mono.Android): GATT client (its link to the simulated analyser), callback, services, characteristics and descriptors.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Java.Util;

namespace Android.Bluetooth
{
    public enum GattStatus
    {
        Success = 0,
        Failure = 257,
    }

    public enum GattFormat
    {
        Uint8 = 17,
        Sint8 = 33,
    }

    public enum ProfileState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
    }

    public enum ProfileType
    {
        Gatt = 7,
    }

    // A GATT client's link to the analyser: each request is answered one connection event later on the stack's callback thread, one request at a time; a closed client hears nothing more.
    public sealed class BluetoothGatt : Java.Lang.Object
    {
        private const int Interval = 30;
        private readonly BluetoothAdapter adapter;
        private readonly BluetoothGattCallback callback;
        private readonly HashSet<UUID> notifying = new HashSet<UUID>();
        private BluetoothGattService service;
        private bool busy, closed;

        internal BluetoothGatt(BluetoothAdapter adapter, BluetoothDevice device, BluetoothGattCallback callback)
        {
            this.adapter = adapter;
            this.callback = callback;
            Device = device;
        }

        internal ProfileState State { get; private set; }

        public BluetoothDevice Device { get; }

        public bool Connect()
        {
            lock (this)
            {
                if (closed || !adapter.IsEnabled)
                    return false;
                if (State != ProfileState.Disconnected)
                    return true;
                State = ProfileState.Connecting;
                busy = false;
            }
            Later(3 * Interval, ProfileState.Connecting, () =>
            {
                Device.Peripheral.Connected();
                State = ProfileState.Connected;
                callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Connected);
            });
            return true;
        }

        public void Disconnect()
        {
            lock (this)
            {
                if (closed || State == ProfileState.Disconnected)
                    return;
            }
            adapter.Later(Interval, Drop);
        }

        // Ends the client: the link goes down with it, and no callback comes any more.
        public void Close()
        {
            lock (this)
            {
                closed = true;
                State = ProfileState.Disconnected;
            }
            lock (adapter.Clients)
                adapter.Clients.Remove(this);
        }

        internal void Drop()
        {
            lock (this)
            {
                if (closed || State == ProfileState.Disconnected)
                    return;
                State = ProfileState.Disconnected;
                service = null;
            }
            adapter.Later(0, () =>
            {
                if (!closed)
                    callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected);
            });
        }

        public bool DiscoverServices() => Request(() =>
        {
            service = Device.Peripheral.Discover();
            callback.OnServicesDiscovered(this, GattStatus.Success);
        });

        public BluetoothGattService GetService(UUID uuid) => service != null && service.Uuid.Equals(uuid) ? service : null;

        // Local only: notifications of this characteristic reach the callback (the peripheral sends them once its 0x2902 descriptor is written).
        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            lock (notifying)
            {
                if (enable)
                    notifying.Add(characteristic.Uuid);
                else
                    notifying.Remove(characteristic.Uuid);
            }
            return true;
        }

        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic) => Request(() =>
        {
            var value = Device.Peripheral.Read(characteristic.Uuid);
            if (value != null)
                characteristic.SetValue(value);
            // A characteristic that cannot be read is answered with Failure in the callback here,
            // while Android's ReadCharacteristic returns false at once for a characteristic
            // without the read property.
            callback.OnCharacteristicRead(this, characteristic, value != null ? GattStatus.Success : GattStatus.Failure);
        });

        // The value is sent as it is now; the peripheral's TX answers follow the write's answer.
        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            var value = (byte[])characteristic.GetValue()?.Clone() ?? new byte[0];
            return Request(() =>
            {
                var tx = Device.Peripheral.Write(characteristic.Uuid, value);
                foreach (var chunk in tx ?? new List<byte[]>())
                    Later(Interval, ProfileState.Connected, () => Notify(service?.GetCharacteristic(Analyser.Tx), chunk));
                // A write the peripheral does not permit is answered with Failure in the callback
                // here, while Android's WriteCharacteristic returns false at once for a
                // characteristic with no write property.
                callback.OnCharacteristicWrite(this, characteristic, tx != null ? GattStatus.Success : GattStatus.Failure);
            });
        }

        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            var value = descriptor.Value;
            return Request(() =>
            {
                Device.Peripheral.WriteDescriptor(descriptor.Characteristic.Uuid, value);
                callback.OnDescriptorWrite(this, descriptor, GattStatus.Success);
            });
        }

        public bool ReadRemoteRssi() => Request(() => callback.OnReadRemoteRssi(this, Device.Peripheral.Rssi, GattStatus.Success));

        private void Notify(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            lock (notifying)
            {
                if (characteristic == null || !notifying.Contains(characteristic.Uuid))
                    return;
            }
            characteristic.SetValue(value);
            callback.OnCharacteristicChanged(this, characteristic);
        }

        // One request at a time, on a connected link; false otherwise. The client is free again just before its callback.
        private bool Request(Action answer)
        {
            lock (this)
            {
                if (closed || busy || State != ProfileState.Connected)
                    return false;
                busy = true;
            }
            Later(Interval, ProfileState.Connected, () =>
            {
                busy = false;
                answer();
            });
            return true;
        }

        // Runs on the stack's callback thread while the link is still in the state it was asked in.
        private void Later(int delay, ProfileState state, Action action)
        {
            adapter.Later(delay, () =>
            {
                if (!closed && State == state)
                    action();
            });
        }
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status) { }
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, [GeneratedEnum] GattStatus status, [GeneratedEnum] ProfileState newState) { }
        public virtual void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status) { }
        public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status) { }
        public virtual void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, [GeneratedEnum] GattStatus status) { }
        public virtual void OnReliableWriteCompleted(BluetoothGatt gatt, [GeneratedEnum] GattStatus status) { }
        public virtual void OnServicesDiscovered(BluetoothGatt gatt, [GeneratedEnum] GattStatus status) { }
    }

    public class BluetoothGattService : Java.Lang.Object
    {
        private readonly BluetoothGattCharacteristic[] characteristics;

        internal BluetoothGattService(UUID uuid, params BluetoothGattCharacteristic[] characteristics)
        {
            Uuid = uuid;
            this.characteristics = characteristics;
        }

        internal UUID Uuid { get; }

        public BluetoothGattCharacteristic GetCharacteristic(UUID uuid) => characteristics.FirstOrDefault(c => c.Uuid.Equals(uuid));
    }

    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        private readonly BluetoothGattDescriptor[] descriptors;
        private byte[] value;

        internal BluetoothGattCharacteristic(UUID uuid, params UUID[] descriptors)
        {
            Uuid = uuid;
            this.descriptors = descriptors.Select(d => new BluetoothGattDescriptor(d, this)).ToArray();
        }

        public UUID Uuid { get; }

        public byte[] GetValue() => value;

        public bool SetValue(byte[] value)
        {
            this.value = value;
            return true;
        }

        // The value's byte at offset, read as the format says; null past the end.
        public Java.Lang.Integer GetIntValue(GattFormat formatType, int offset)
        {
            if (value == null || offset >= value.Length)
                return null;
            return new Java.Lang.Integer(formatType == GattFormat.Sint8 ? (sbyte)value[offset] : value[offset]);
        }

        public BluetoothGattDescriptor GetDescriptor(UUID uuid) => descriptors.FirstOrDefault(d => d.Uuid.Equals(uuid));
    }

    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        public static IList<byte> EnableIndicationValue { get; } = new byte[] { 2, 0 };

        internal BluetoothGattDescriptor(UUID uuid, BluetoothGattCharacteristic characteristic)
        {
            Uuid = uuid;
            Characteristic = characteristic;
        }

        internal UUID Uuid { get; }

        internal BluetoothGattCharacteristic Characteristic { get; }

        public byte[] Value { get; private set; }

        public bool SetValue(byte[] value)
        {
            Value = value;
            return true;
        }
    }
}
