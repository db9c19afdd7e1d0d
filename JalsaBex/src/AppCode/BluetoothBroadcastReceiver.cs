using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Util;
using MiteBex.Model;
using Int32 = System.Int32;

namespace JalsaBex.AppCode
{
    [BroadcastReceiver (Enabled = true, Exported = false)]
    public class BluetoothBroadcastReceiver: BroadcastReceiver
    {
        public SelectBlueToothDeviceActivity Parent { get; set; }

        public override void OnReceive (Context context, Intent intent) 
        {
            var action = intent.Action;
            // Only the device-found broadcast is handled; every other action is ignored.
            if ("android.bluetooth.device.action.FOUND".Equals (action)) 
            {
                // The "as" cast yields null if the extra is missing or of another type, and that
                // null is passed on.
                var device = intent.GetParcelableExtra("android.bluetooth.device.extra.DEVICE") as BluetoothDevice;
                // Parent must be set before any broadcast arrives, or this throws.
                Parent.AddDeviceItem(device, intent.GetShortExtra(BluetoothDevice.ExtraRssi, 0));
            }
        }
    }
}
