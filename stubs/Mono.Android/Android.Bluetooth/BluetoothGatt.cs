// Stand-in for the Android platform (Mono.Android): GATT client, callback, services, characteristics and descriptors; the peripheral's answers come with the gas-report job.
using System;
using System.Collections.Generic;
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

    public sealed class BluetoothGatt : Java.Lang.Object
    {
        public BluetoothDevice Device => throw new NotImplementedException();

        public bool Connect() => throw new NotImplementedException();

        public void Disconnect() => throw new NotImplementedException();

        public void Close() => throw new NotImplementedException();

        public bool DiscoverServices() => throw new NotImplementedException();

        public BluetoothGattService GetService(UUID uuid) => throw new NotImplementedException();

        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable) => throw new NotImplementedException();

        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic) => throw new NotImplementedException();

        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic) => throw new NotImplementedException();

        public bool WriteDescriptor(BluetoothGattDescriptor descriptor) => throw new NotImplementedException();

        public bool ReadRemoteRssi() => throw new NotImplementedException();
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
        public BluetoothGattCharacteristic GetCharacteristic(UUID uuid) => throw new NotImplementedException();
    }

    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        private byte[] value;

        public UUID Uuid => throw new NotImplementedException();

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

        public BluetoothGattDescriptor GetDescriptor(UUID uuid) => throw new NotImplementedException();
    }

    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        public static IList<byte> EnableIndicationValue { get; } = new byte[] { 2, 0 };

        public byte[] Value { get; private set; }

        public bool SetValue(byte[] value)
        {
            Value = value;
            return true;
        }
    }
}
