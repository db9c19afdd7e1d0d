using Android.Bluetooth;
using System;
using System.Linq;
using System.Text;

namespace JalsaBex.AppCode
{
    /// <summary>
    /// Drives the BRSP link. Until InitState reaches InitStepCount, every read, write and
    /// descriptor callback advances initialisation by one step, so each init step must end in
    /// exactly one such callback or the sequence stalls.
    /// </summary>
    public class DeviceBluetoothGattCallback: BluetoothGattCallback
    {
        Brsp _brsp = null;

        public DeviceBluetoothGattCallback(Brsp brsp)
        {
            _brsp = brsp;
        }

        /// <summary>
        /// TX and RTS notifications are ignored during initialisation; a notification then only
        /// advances the init sequence.
        /// </summary>
        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            //Getting a characteristic changed notification is how BRSP receives data.

            if (_brsp.InitState < _brsp.InitStepCount)
            {
                _brsp.DoNextInitStep();
            }
            else if (characteristic.Uuid.Equals(_brsp.BRSP_TX_UUID))
            {
                // One notification carries one chunk of data, which need not be a full reading.
                byte[] rawBytes = characteristic.GetValue();

                string rawString = this.getRawString(rawBytes);
                _brsp.debugLog("IncomingData:" + rawString);

                //Incoming data payload was placed into the characteristic.  Get it and send it to the application.
                //Writing this data to the buffer.
                _brsp.addToBuffer(_brsp.InputBuffer, rawBytes);
                // The callback is fired after the bytes are in InputBuffer, so readBytes there
                // sees this chunk.
                _brsp.BrspCallback.onDataReceived(_brsp);
            }
            else if (characteristic.Uuid.Equals(_brsp.BRSP_RTS_UUID))
            {
                //Get the current RTS state from the peripheral.  RTS is a flag the peripheral uses to control when it can receive data.
                _brsp.LastRTS = characteristic.GetIntValue(GattFormat.Sint8, 0).IntValue();
                // The RTS flag has just changed, so queued output may now be allowed to go.
                _brsp.sendPacket();
            }
            base.OnCharacteristicChanged(gatt, characteristic);
        }

        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [Android.Runtime.GeneratedEnum] GattStatus status)
        {
            //This is called when we perform a read.
            if (_brsp.InitState < _brsp.InitStepCount)
            {
                _brsp.DoNextInitStep();
            }

            // This is checked even during init, so the info read that advances init also sets
            // SecurityLevel.
            if (characteristic.Uuid.Equals(_brsp.BRSP_INFO_UUID))
            {
                //Read response from the BRSP Info characteristic.  Get the security level enforced by the peripheral.
                _brsp.SecurityLevel = characteristic.GetIntValue(GattFormat.Uint8, 1).IntValue();
                _brsp.debugLog("Current BRSP Security Level set to:" + _brsp.SecurityLevel.ToString());
            }
            base.OnCharacteristicRead(gatt, characteristic, status);
        }
        

        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [Android.Runtime.GeneratedEnum] GattStatus status)
        {
            _brsp.debugLog("onCharacteristicWrite:" + characteristic.Uuid.ToString() + " status:" + status.ToString());
            base.OnCharacteristicWrite(gatt, characteristic, status);
            if (_brsp.InitState < _brsp.InitStepCount)
            {
                _brsp.DoNextInitStep();
            }
            // On any result, Sending is cleared and the next packet is attempted. LastBytes is
            // cleared only on success, so a failed packet stays in LastBytes.
            if (characteristic.Uuid.Equals(_brsp.BRSP_RX_UUID))
            {
                if (status == GattStatus.Success)
                {
                    _brsp.LastBytes = null; //clear this, the data was successfully sent.
                    if (_brsp.OutputBuffer.isEmpty())
                    {
                        // Reported only once the whole output queue has drained, not after each
                        // packet.
                        _brsp.BrspCallback.onSendingStateChanged(_brsp);
                    }
                }
                _brsp.Sending = false;
                _brsp.sendPacket();
            }
            else if (characteristic.Uuid.Equals(_brsp.BRSP_MODE_UUID))
            {
                //This was a write to the mode UUID.  This is how we reqeust a mode change in the peripheral and possibly trigger an error.
                //OnChacteristicChanged will not be called when this value is written in versions of the BRSP Firmware before 2.0

                _brsp.BrspMode = characteristic.GetIntValue(GattFormat.Uint8, 0).IntValue();
                _brsp.BrspCallback.onBrspModeChanged(_brsp);
                //A mode change was completed.  If we weren't in the ready state we are just back from a mode change call.
                if (_brsp.BrspState != _brsp.BRSP_STATE_READY)
                {
                    _brsp.BrspState = _brsp.BRSP_STATE_READY;
                    _brsp.BrspCallback.onBrspStateChanged(_brsp);
                }
            }
            // This runs for every characteristic, so a failed init or mode write also reports an
            // error.
            if (status != GattStatus.Success)
            {
                _brsp.sendError("Exception occurred during characteristic write.  status:" + status.ToString());
                //This should correspond to a number in the list of GattStatus
                //https://developer.android.com/reference/android/bluetooth/BluetoothGatt.html
            }
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, [Android.Runtime.GeneratedEnum] GattStatus status, [Android.Runtime.GeneratedEnum] ProfileState newState)
        {
            base.OnConnectionStateChange(gatt, status, newState);
            _brsp.debugLog("onConnectionStateChange status:" + status.ToString() + " getConnectionState:" + _brsp.getConnectionState().ToString());

            var t = _brsp.getConnectionState();

            // The state is read back from Brsp rather than taken from newState. If the link
            // reports Connected after a disconnect was requested, it is treated as an error and
            // the usual state callback is skipped.
            if (_brsp.IsClosing && t == ProfileState.Connected)
            {
                _brsp.IsClosing = false;
                string _error = "Internal Gatt Connection State changed to BluetoothGatt.STATE_CONNECTED after a disconnect sent.  Bluetooth may have become unstable!";
                _brsp.sendError(new Exception(_error));
                return;
            }

            switch (t)
            {
                case ProfileState.Connected:
                    //Discover the services in the peripheral, they should be BRSP.
                    _brsp.Gatt.DiscoverServices();
                    break;
                case ProfileState.Disconnected:
                    //Restart the library if something causes a disconnect.  May want to modify this if certain disconnect states didn't require a hard reset.
                    _brsp.init();
                    break;
                case ProfileState.Connecting:
                    break;
                case ProfileState.Disconnecting:
                    break;
                default:
                    break;
            }
            _brsp.BrspCallback.onConnectionStateChanged(_brsp);
        }

        public override void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [Android.Runtime.GeneratedEnum] GattStatus status)
        {

            if (_brsp.InitState < _brsp.InitStepCount)
            {
                _brsp.DoNextInitStep();
            }
            base.OnDescriptorRead(gatt, descriptor, status);
        }

        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [Android.Runtime.GeneratedEnum] GattStatus status)
        {

            if (_brsp.InitState < _brsp.InitStepCount)
            {
                _brsp.DoNextInitStep();
            }
            base.OnDescriptorWrite(gatt, descriptor, status);
        }

        public override void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, [Android.Runtime.GeneratedEnum] GattStatus status)
        {
            if (status == GattStatus.Success)
            {
                _brsp.LastRssi = rssi;
                _brsp.BrspCallback.onRssiUpdate(_brsp);
            }
            else if (status == GattStatus.Failure)
            {
                //Gatt failure.  This can happen during normal operation.
                _brsp.sendError("Error occurred trying to retrieve RSSI");
            }
        }

        public override void OnReliableWriteCompleted(BluetoothGatt gatt, [Android.Runtime.GeneratedEnum] GattStatus status)
        {
            base.OnReliableWriteCompleted(gatt, status);
        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, [Android.Runtime.GeneratedEnum] GattStatus status)
        {
            //A discovery call to services yielded a result.
            _brsp.debugLog("onServicesDiscovered status:" + status.ToString());
            base.OnServicesDiscovered(gatt, status);
            // Without the BRSP service nothing is subscribed, and the error is the only outcome.
            var brsp_service = gatt.GetService(_brsp.BRSP_SERVICE_UUID);
            if (brsp_service != null)
            {
                //Hookup for RTS notifications.  When a remote device sends data we send an RTS notification to the peripheral to let it know to fill the fifo with more data.
                _brsp.Gatt.SetCharacteristicNotification(brsp_service.GetCharacteristic(_brsp.BRSP_RTS_UUID), true);
                // 0x2902 is the standard Client Characteristic Configuration descriptor. Writing
                // the indication value to it is what makes the peripheral push RTS changes.
                BluetoothGattDescriptor desc = brsp_service.GetCharacteristic(_brsp.BRSP_RTS_UUID).GetDescriptor(Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"));
                desc.SetValue(BluetoothGattDescriptor.EnableIndicationValue.ToArray<byte>());
                _brsp.Gatt.WriteDescriptor(desc);

                //RX is our write characteristic.  We don't enable notifications on it as the peripheral sends this notification when it can receive data.
                //TX is the incoming data characteristic and we always enable notificaitons on this characteristic.
            }
            else
            {
                _brsp.sendError("Can't locate the BRSP service.");
            }
        }

        /// <summary>
        /// Returns null if decoding throws. The result is used only for the debug log.
        /// </summary>
        string getRawString(byte[] rawBytes)
        {
            string aString = null;
            try
            {
                aString = System.Text.Encoding.UTF8.GetString(rawBytes);
            }
            catch (Java.IO.UnsupportedEncodingException e)
            {
                e.PrintStackTrace();
            }
            return aString;
        }
    }
}
