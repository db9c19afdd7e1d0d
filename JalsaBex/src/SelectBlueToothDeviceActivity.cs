/*
 * Lists nearby Bluetooth devices found by discovery, lets the user pick one, stores the pick in
 * DataManager.BluetoothDevice and finishes with Result.Ok. OnResume registers the broadcast
 * receiver for device-found broadcasts, checks that an adapter exists and starts discovery, then
 * binds an empty list to the ListView. OnPause unregisters the receiver, so registration and
 * unregistration stay paired over each resume and pause. Found devices enter through
 * AddDeviceItem, which uses GetDeviceItem to keep one entry per address.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Android.OS;
using JalsaBex.AppCode;

namespace JalsaBex
{
    [Activity(Label = "SelectBlueToothDeviceActivity")]
    public class SelectBlueToothDeviceActivity : BaseActivity
    {
        /// <summary>
        /// Given this activity as its Parent in OnCreate, before the receiver is ever registered.
        /// </summary>
        private BluetoothBroadcastReceiver _bluetoothBroadcastReceiver = new BluetoothBroadcastReceiver();
        private List<DeviceItem> _deviceList;
        private ArrayAdapter<DeviceItem> _deviceAdapter;
        private BluetoothAdapter _bluetoothAdapter;
        /// <summary>
        /// Request code matched in OnActivityResult to recognize the reply from the system prompt
        /// that enables Bluetooth.
        /// </summary>
        private int ENABLE_BT_REQUEST_CODE = 1;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            _bluetoothBroadcastReceiver.Parent = this;
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.SelectBlueToothDevice);
            InitToolbar();
        }

        protected override void OnResume()
        {
            base.OnResume();
            IntentFilter filter = new IntentFilter(global::Android.Bluetooth.BluetoothDevice.ActionFound);
            RegisterReceiver(_bluetoothBroadcastReceiver, filter);
            // DefaultAdapter is null when the device has no Bluetooth hardware, which leads to the
            // toast and Finish below.
            _bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
            if (_bluetoothAdapter != null)
            {
                // If Bluetooth is off, the system prompt is shown and its answer arrives later in
                // OnActivityResult; discovery is started right away in both cases.
                if (!_bluetoothAdapter.IsEnabled)
                {
                    Intent enableBtIntent = new Intent(BluetoothAdapter.ActionRequestEnable);
                    StartActivityForResult(enableBtIntent, ENABLE_BT_REQUEST_CODE);
                }
                DiscoverDevices();
            }
            else
            {
                Toast.MakeText(this, Resource.String.MsgNoBluetooth, ToastLength.Long).Show();
                this.Finish();
            }

            // A fresh list and adapter are made on every resume, so entries from an earlier visit
            // are dropped.
            _deviceList = new List<DeviceItem>();
            _deviceAdapter = new ArrayAdapter<DeviceItem>(this, global::Android.Resource.Layout.SimpleListItem1, _deviceList);
            var listview = FindViewById<ListView>(Resource.Id.select_blue_tooth_device_listview);
            listview.Adapter = _deviceAdapter;
            // Removing the handler before adding it keeps exactly one handler attached when
            // OnResume runs more than once.
            listview.ItemClick -= Listview_ItemClick;
            listview.ItemClick += Listview_ItemClick;
        }

        protected override void OnPause()
        {
            base.OnPause();
            UnregisterReceiver(_bluetoothBroadcastReceiver);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (requestCode == ENABLE_BT_REQUEST_CODE)
            {
                if (resultCode == Result.Ok)
                {
                    Toast.MakeText(this, Resource.String.MsgBluetoothEnabledSuccess, ToastLength.Long).Show();
                }
                else
                {
                       Toast.MakeText(this, Resource.String.MsgBluetoothEnabledFailt, ToastLength.Long).Show();
                }
            }
        }

        protected void DiscoverDevices()
        {
            // StartDiscovery returns false when discovery could not begin; the result only chooses
            // which toast is shown.
            if (_bluetoothAdapter.StartDiscovery())
            {
                Toast.MakeText(this, Resource.String.MsgSelectDeviceSeching, ToastLength.Short).Show();
            }
            else
            {
                 Toast.MakeText(this, Resource.String.MsgSelectDeviceSechError, ToastLength.Short).Show();
            }
        }

        private void Listview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Discovery is stopped before leaving, since a device has now been chosen.
            BluetoothAdapter.DefaultAdapter.CancelDiscovery();
            DataManager.BluetoothDevice = _deviceAdapter.GetItem(e.Position).bluetoothDevice;
            SetResult(global::Android.App.Result.Ok);
            this.Finish();
        }

        /// <summary>
        /// Entries are keyed by device address: a new address adds an entry, and a known one has
        /// its name and signal strength updated in place. For example, the same address seen at
        /// rssi -70 and then at -60 leaves one entry holding -60.
        /// </summary>
        public void AddDeviceItem(BluetoothDevice device, int rssi)
        {
            var deviceItem = GetDeviceItem(device.Address);
            if (deviceItem == null)
            {
                deviceItem = new DeviceItem(device);
                deviceItem.rssi = rssi;
                _deviceList.Add(deviceItem);
                _deviceAdapter.Add(deviceItem);
            }
            else
            {
                deviceItem.name = device.Name;
                deviceItem.rssi = rssi;
                _deviceAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Linear search of _deviceList comparing each id with the address; returns null when
        /// nothing matches.
        /// </summary>
        private DeviceItem GetDeviceItem(string address)
        {
            foreach (var item in _deviceList)
            {
                if (item.id.Equals(address))
                {
                    return item;
                }
            }
            return null;
        }
    }
}
