/*
 * Wraps a Bluetooth device for a scan list. It copies the address and name when constructed, and
 * ToString renders them together with the signal strength and the device type as four lines of
 * text.
 */
using System;
using Android.Bluetooth;

namespace JalsaBex.AppCode
{
    public class DeviceItem
    {
        //BluetoothDevice object that this list obkect wraps
        public string id;
        public string name;
        public BluetoothDevice bluetoothDevice;
        /// <summary>
        /// The constructor does not set rssi, so it stays 0 until a caller assigns it.
        /// </summary>
        public int rssi;

        public DeviceItem(BluetoothDevice device)
        {
            // Address and Name are copied once, so later changes on the device are not reflected
            // here.
            this.id = device.Address;
            this.name = device.Name;
            this.bluetoothDevice = device;
        }

        public override string ToString()
        {
            return "Name: " + name + "\n" +
                    "Address: " + id + "\n" +
                    "RSSI: " + rssi.ToString() + "\n" +
                    "Type: " + typeToString(bluetoothDevice.Type);
        }

        string typeToString(BluetoothDeviceType deviceType)
        {
            // Both Unknown and any unlisted value produce the text Unknown.
            switch (deviceType)
            {
                case BluetoothDeviceType.Unknown:
                    return "Unknown";
                case BluetoothDeviceType.Classic:
                    return "Classic (CB Only)";
                case BluetoothDeviceType.Le:
                    return "Single Mode (LE Only)";
                case BluetoothDeviceType.Dual:
                    return "Dual Mode (CB/LE)";
                default:
                    return "Unknown";
            }
        }
    }
}
