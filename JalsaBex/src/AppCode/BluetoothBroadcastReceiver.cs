/*
 * Forwards Bluetooth discovery results to a device-selection activity: for each found-device
 * broadcast it pulls out the device and its signal strength and hands both to Parent.
 */
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Util;
using MiteBex.Model;

namespace JalsaBex.AppCode
{
    [BroadcastReceiver (Enabled = true, Exported = false)]
    public class BluetoothBroadcastReceiver: BroadcastReceiver
    {
        public SelectBlueToothDeviceActivity Parent { get; set; }

        public override void OnReceive (Context context, Intent intent) 
        {
            var action = intent.Action;
            if (BluetoothDevice.ActionFound.Equals (action)) 
            {
                var device = intent.GetParcelableExtra(BluetoothDevice.ExtraDevice) as BluetoothDevice;
                // Parent must be set before any found-device broadcast arrives. The signal
                // strength is 0 when the intent carries none.
                Parent.AddDeviceItem(device, intent.GetShortExtra(BluetoothDevice.ExtraRssi, 0));
            }
        }
    }
}
