/*
 * Runs a serial byte stream over a Bluetooth LE GATT connection. writeBytes queues outgoing bytes
 * in OutputBuffer, and sendPacket writes them to the RX characteristic in chunks of at most 20
 * bytes. Only one packet is in flight at a time, and only while the remote RTS value is zero.
 * readBytes drains InputBuffer. DoNextInitStep runs a three-step setup: enable TX indications,
 * read the info characteristic, then switch to data mode. Writes are refused until BrspState
 * equals BRSP_STATE_READY, and close resets this state and releases the GATT handle on a
 * background thread.
 */
namespace JalsaBex.AppCode
{
    using Android.Bluetooth;
    using Java.Util;
    using System;
    using System.Threading;
    using System.Linq;
    using Android.Content;

    public class Brsp
    {
        /// <summary>
        /// Default capacity of each buffer. The one-argument constructor uses it, and so does the
        /// other constructor for any size below 1.
        /// </summary>
        private static int DEFAULT_BUFFER_SIZE = 1024;
        /// <summary>
        /// Largest number of bytes per RX write: 45 queued bytes go out as packets of 20, 20 and 5.
        /// </summary>
        private static int _packetSize = 20;
        /// <summary>
        /// Static, so InitStepCount is shared by every Brsp instance. Its value matches the three
        /// cases in DoNextInitStep.
        /// </summary>
        private static int _initStepCount = 3;

        public UUID BRSP_SERVICE_UUID = UUID.FromString("DA2B84F1-6279-48DE-BDC0-AFBEA0226079");
        public UUID BRSP_INFO_UUID = UUID.FromString("99564A02-DC01-4D3C-B04E-3BB1EF0571B2");
        public UUID BRSP_MODE_UUID = UUID.FromString("A87988B9-694C-479C-900E-95DFA6C00A24");
        public UUID BRSP_RX_UUID = UUID.FromString("BF03260C-7205-4C25-AF43-93B1C299D159");
        public UUID BRSP_TX_UUID = UUID.FromString("18CDA784-4BD3-4370-85BB-BFED91EC86AF");
        public UUID BRSP_CTS_UUID = UUID.FromString("0A1934F5-24B8-4F13-9842-37BB167C6AFF");
        public UUID BRSP_RTS_UUID = UUID.FromString("FDD6B4D3-046D-4330-BDEC-1FD0C90CB43B");

        /// <summary>
        /// Mode values are distinct bits, and setBrspMode writes them to the mode characteristic as
        /// a single byte.
        /// </summary>
        public static int BRSP_MODE_IDLE = 0x00;
        public static int BRSP_MODE_DATA = 0x01;
        public static int BRSP_MODE_COMMAND = 0x02;
        public static int BRSP_MODE_FIRMWARE_UPDATE = 0x04;


        private int _iBufferSize;
        public ArrayBlockingQueue<byte> InputBuffer { get; set; }
        private int _oBufferSize;
        public ArrayBlockingQueue<byte> OutputBuffer { get; set; }
        public BrspCallback BrspCallback { get; set; }

        /// <summary>
        /// Marks a packet write in flight. isSending is different: it only reports whether
        /// OutputBuffer still holds bytes. Only sendPacket sets this flag here and nothing in this
        /// class clears it, so it must be reset through Sending before the next packet can go.
        /// </summary>
        private bool _sending;
        public bool Sending { get { return _sending; } set { _sending = value; } }
        public byte[] LastBytes { get; set; }

        /// <summary>
        /// A non-zero RTS value makes sendPacket hold back output; init resets it to zero.
        /// </summary>
        private int _lastRTS;
        public int LastRTS { get { return _lastRTS; } set { _lastRTS = value; } }

        private long _securityLevel;
        public long SecurityLevel { get { return _securityLevel; } set { _securityLevel = value; } }

        private int _initState;
        public int InitState { get { return _initState; } set { _initState = value; } }

        private bool _isClosing;
        public bool IsClosing { get { return _isClosing; } set { _isClosing = value; } }

        private Context _context;
        private BluetoothGatt _gatt;
        private BluetoothGattCallback _gattCallback;

        /// <summary>
        /// Errors and state changes are reported only through the callback, so a null one is
        /// rejected at once.
        /// </summary>
        public Brsp(BrspCallback callback)
        {
            if (callback == null)
            {
                throw new Exception("callback can not be null");
            }

            this.setBuffers(DEFAULT_BUFFER_SIZE, DEFAULT_BUFFER_SIZE);
            this.BrspCallback = callback;
            _gattCallback = new DeviceBluetoothGattCallback(this);
        }

        public Brsp(BrspCallback callback, int inputBufferSize, int outputBufferSize)
        {
            if (callback == null)
            {
                throw new Exception("callback can not be null");
            }

            // Sizes below 1 fall back to the default, so Brsp(cb, 0, 512) gets a 1024-byte input
            // buffer and a 512-byte output buffer.
            inputBufferSize = (inputBufferSize < 1) ? DEFAULT_BUFFER_SIZE : inputBufferSize;
            outputBufferSize = (outputBufferSize < 1) ? DEFAULT_BUFFER_SIZE : outputBufferSize;

            setBuffers(inputBufferSize, outputBufferSize);
            this.BrspCallback = callback;
            _gattCallback = new DeviceBluetoothGattCallback(this);
        }

        /// <summary>
        /// Replaces both queues with new, empty ones, so any bytes still buffered are dropped.
        /// </summary>
        private void setBuffers(int inputBufferSize, int outputBufferSize)
        {
            _iBufferSize = inputBufferSize;
            _oBufferSize = outputBufferSize;

            InputBuffer = new ArrayBlockingQueue<byte>(inputBufferSize);
            OutputBuffer = new ArrayBlockingQueue<byte>(outputBufferSize);
        }

        public int getInputBufferSize()
        {
            return _iBufferSize;
        }

        public int getOutputBufferSize()
        {
            return _oBufferSize;
        }

        public int getInputBufferCount()
        {
            return InputBuffer.size();
        }

        public int getOutputBufferCount()
        {
            return OutputBuffer.size();
        }

        public int inputBufferAvailableBytes()
        {
            return InputBuffer.remainingCapacity();
        }

        public int outputBufferAvailableBytes()
        {
            return OutputBuffer.remainingCapacity();
        }

        public void clearInputBuffer()
        {
            InputBuffer.clear();
        }

        /// <summary>
        /// The sending state is read before clearing, so onSendingStateChanged fires only when the
        /// buffer goes from non-empty to empty.
        /// </summary>
        public void clearOutputBuffer()
        {
            var s = isSending();
            OutputBuffer.clear();

            if (s)
            {
                BrspCallback.onSendingStateChanged(this);
            }
        }

        public byte[] readBytes()
        {
            var available = getInputBufferCount();
            return readBytes(available);
        }

        public byte[] readBytes(int byteCount)
        {
            return readBuffer(InputBuffer, byteCount);
        }

        /// <summary>
        /// Takes the smaller of the queued count and byteCount from the front of the queue: with 50
        /// queued and a request of 20, it returns 20 bytes and leaves 30. It returns null rather
        /// than an empty array when nothing is read, including when byteCount is zero or negative.
        /// </summary>
        private byte[] readBuffer(ArrayBlockingQueue<byte> queue, int byteCount)
        {
            var available = queue.size();
            var size = available < byteCount ? available : byteCount;

            // no bytes were available to read
            if (size < 1) return null;

            var bytes = new byte[size];

            for (var i = 0; i < size; i++) bytes[i] = queue.poll();

            return bytes;
        }

        /// <summary>
        /// Adds bytes one at a time. A failing add is reported through the callback, which names
        /// the buffer by comparing the queue's reference with InputBuffer, and the loop goes on
        /// with the next byte.
        /// </summary>
        public void addToBuffer(ArrayBlockingQueue<byte> queue, byte[] bytes)
        {
            for (var i = 0; i < bytes.Length; i++)
            {
                try
                {
                    queue.add(bytes[i]);
                }
                catch (Exception)
                {
                    sendError(((queue.equals(InputBuffer)) ? "Input Buffer" : "Output Buffer") + " could not write null value.");
                }
            }
        }

        public void sendError(string msg)
        {
            this.BrspCallback.onError(this, new Exception(msg));
        }

        public void sendError(Exception e)
        {
            this.BrspCallback.onError(this, e);
        }

        public void writeBytesObj(byte[] bytes)
        {
            var i = 0;
            var b = new byte[bytes.Length];

            foreach (var c in bytes) b[i++] = c;

            writeBytes(b);
        }

        public void writeBytes(byte[] bytes)
        {
            if (_brspState != BRSP_STATE_READY) { throw new Exception("Can not write remote device until getBrspState() == BRSP_STATE_READY."); }

            // Captured before queueing, so onSendingStateChanged fires only when output goes from
            // empty to non-empty, not on every write.
            bool wasNotSending = !isSending();

            // write the bytes to our outputBuffer...
            addToBuffer(OutputBuffer, bytes);

            // fire off the state change if we changed it...
            if (wasNotSending)
            {
                BrspCallback.onSendingStateChanged(this);
            }

            // send a packet
            sendPacket();
        }

        /// <summary>
        /// Sends at most one packet per call. It does nothing when there is no connection, a packet
        /// is already in flight, the remote has raised RTS, or the queue is empty; remaining bytes
        /// wait for a later call.
        /// </summary>
        public void sendPacket()
        {
            if (_gatt == null)
            {
                return;
            }

            if (_sending)
            {
                return;
            }

            if (_lastRTS != 0)
            {
                return;
            }

            var b = readBuffer(OutputBuffer, _packetSize);

            if (b == null)
            {
                return;
            }

            // LastBytes keeps the packet just written, and _sending blocks further packets until
            // it is cleared.
            _sending = true;
            LastBytes = b;

            BluetoothGattCharacteristic characteristic = _gatt.GetService(BRSP_SERVICE_UUID).GetCharacteristic(BRSP_RX_UUID);
            characteristic.SetValue(b);
            _gatt.WriteCharacteristic(characteristic);
        }

        /// <summary>
        /// Returns false without connecting while a close is pending. Otherwise any existing GATT
        /// handle is closed before a new one is opened. The result only says whether Connect
        /// started the connection; the outcome arrives later through the GATT callback.
        /// </summary>
        public bool connect(Context context, BluetoothDevice device)
        {
            if (_isClosing)
            {
                debugLog("Currently closing gatt.  Ignoring connect...");
                return false;
            }

            bool connected = false;

            if (context == null) throw new Exception("Context can not be null");
            if (device == null) throw new Exception("BluetoothDevice can not be null");

            // Kept for getConnectionState, which needs it to reach the system BluetoothManager.
            this._context = context;

            if (_gatt == null)
            {
                this._gatt = device.ConnectGatt(context, false, this._gattCallback);
                connected = this._gatt.Connect();
            }
            else
            {
                // The connection being replaced is released first.
                this._gatt.Close();

                // Compares the new device with the device of the handle just closed. When they
                // match, an exception from Connect becomes a false result.
                if (device.Address.Equals(_gatt.Device.Address))
                {
                    this._gatt = device.ConnectGatt(context, false, this._gattCallback);

                    try
                    {
                        connected = this._gatt.Connect();
                    }
                    catch (Exception)
                    {
                        connected = false;
                    }
                }
                else
                {
                    this._gatt = device.ConnectGatt(context, false, this._gattCallback);
                    connected = this._gatt.Connect();
                }

            }
            return connected;
        }

        /// <summary>
        /// Disconnects and then closes. Nothing happens when there is no handle or a close is
        /// pending.
        /// </summary>
        public void disconnect()
        {
            if (this._gatt != null && !_isClosing)
            {
                this._gatt.Disconnect();
                this.close();
            }
            else
            {
                debugLog("Currently closing gatt.  Ignoring disconnect...");
            }
        }

        /// <summary>
        /// The RSSI value itself arrives later through the GATT callback. Here an error is reported
        /// when the request throws or cannot be started.
        /// </summary>
        public void readRssi()
        {
            bool readRssi = false;

            if (this._gatt != null && !_isClosing)
            {
                try
                {
                    readRssi = this._gatt.ReadRemoteRssi();
                }
                catch (Exception)
                {
                    sendError("Read RSSI failed.  Null pointer Exception.");
                    return;
                }

                if (!readRssi)
                {
                    sendError("Read RSSI failed");
                }
            }
            else
            {
                debugLog("Currently closing gatt.  Ignoring readRssi...");
            }
        }

        /// <summary>
        /// Closes in two phases. First, init resets protocol state and buffers and
        /// onConnectionStateChanged fires at once. Then, after 100 ms, a background thread closes
        /// and clears the GATT handle and fires onConnectionStateChanged again. _isClosing stays
        /// true in between, so connect, disconnect, readRssi and close are ignored until that
        /// second notification.
        /// </summary>
        public void close()
        {
            if (this._gatt != null && !_isClosing)
            {
                _isClosing = true;

                this.init();

                new Thread(new ThreadStart(closeGattAfterDelay)).Start();
                this.BrspCallback.onConnectionStateChanged(this);
            }
            else
            {
                debugLog("Currently closing gatt.  Ignoring close...");
            }
        }

        /// <summary>
        /// Runs on the worker thread started by close, so the second onConnectionStateChanged is
        /// raised off the calling thread.
        /// </summary>
        private void closeGattAfterDelay(int milliSeconds)
        {
            System.Threading.Thread.Sleep(milliSeconds);

            this._gatt.Close();

            this._gatt = null;
            this._isClosing = false;
            this.BrspCallback.onConnectionStateChanged(this);
        }

        private void closeGattAfterDelay()
        {
            closeGattAfterDelay(100);
        }

        public int InitStepCount { get { return _initStepCount; } set { _initStepCount = value; } }


        private int _lastRssi;
        public int LastRssi { get { return _lastRssi; } set { _lastRssi = value; } }



        /// <summary>
        /// Nothing in this class sets the ready state; it is set from outside through BrspState.
        /// </summary>
        private int _brspState;
        public int BRSP_STATE_NOT_READY = 0;
        public int BRSP_STATE_READY = 1;

        private int _brspMode;

        /// <summary>
        /// Resets connection state to its starting values and recreates both buffers empty at their
        /// current capacity, since size plus remaining capacity equals Capacity. onBrspStateChanged
        /// fires only if the state was not already not-ready, so repeated resets notify once.
        /// </summary>
        public void init()
        {
            bool b = (_brspState != BRSP_STATE_NOT_READY);

            _lastRssi = 0;
            _lastRTS = 0;
            _securityLevel = 0;
            _initState = 0;
            _brspState = BRSP_STATE_NOT_READY;
            _brspMode = BRSP_MODE_IDLE;

            this.setBuffers((InputBuffer.size() + InputBuffer.remainingCapacity()), (OutputBuffer.size() + OutputBuffer.remainingCapacity()));

            if (b) this.BrspCallback.onBrspStateChanged(this);
        }

        public bool isSending()
        {
            var sending = !OutputBuffer.isEmpty();
            return sending;
        }

        public BluetoothGatt Gatt { get { return _gatt; } set { _gatt = value; } }

        public int getLastRssi()
        {
            return this._lastRssi;
        }

        /// <summary>
        /// Asks the system BluetoothManager for the GATT link state of the connected device, and
        /// reports Disconnected when there is no handle.
        /// </summary>
        public ProfileState getConnectionState()
        {
            var connectionState = ProfileState.Disconnected;

            if (_gatt != null)
            {
                var gattManager = (BluetoothManager)_context.GetSystemService(Context.BluetoothService);
                connectionState = gattManager.GetConnectionState(_gatt.Device, ProfileType.Gatt);
            }

            return connectionState;
        }

        public int BrspState { get { return _brspState; } set { _brspState = value; } }

        public int getBrspState()
        {
            return _brspState;
        }

        public int BrspMode { get { return _brspMode; } set { _brspMode = value; } }

        /// <summary>
        /// Only idle, data and command modes are written; an unknown value or firmware update goes
        /// to sendError and returns false. The mode goes out as one byte, e.g. BRSP_MODE_DATA as
        /// 0x01. True means only that the write was started. _brspMode is not changed here.
        /// </summary>
        public bool setBrspMode(int mode)
        {
            if (mode != BRSP_MODE_IDLE && mode != BRSP_MODE_DATA && mode != BRSP_MODE_COMMAND && mode != BRSP_MODE_FIRMWARE_UPDATE)
            {
                this.sendError("setBrspMode failed because mode:" + mode + " is invalid.");
                return false;
            }

            if (mode == BRSP_MODE_FIRMWARE_UPDATE)
            {
                this.sendError("setBrspMode failed because mode:" + mode + " is not supported at this time.");
                return false;
            }

            bool success = false;
            byte[] b = { (byte)mode };

            var characteristic = this._gatt.GetService(BRSP_SERVICE_UUID).GetCharacteristic(BRSP_MODE_UUID);

            if (characteristic != null)
            {
                characteristic.SetValue(b);
                success = this._gatt.WriteCharacteristic(characteristic);
            }
            else
            {
                this.sendError("Can't find characteristic for brsp mode");
            }

            return success;
        }

        public int getBrspMode()
        {
            return _brspMode;
        }

        public BluetoothDevice getDevice()
        {
            BluetoothDevice device = null;

            if (_gatt != null)
            {
                device = _gatt.Device;
            }

            return device;
        }

        /// <summary>
        /// The counter is raised before the switch, so the first call runs step 1, and calls after
        /// step 3 only raise the counter. Android's GATT client handles one pending request at a
        /// time, so each step starts a single request and the next call belongs after it completes.
        /// </summary>
        public void DoNextInitStep()
        {
            _initState++;
            var service = this._gatt.GetService(BRSP_SERVICE_UUID);

            switch (this.InitState)
            {
                case 1:
                    this._gatt.SetCharacteristicNotification(service.GetCharacteristic(BRSP_TX_UUID), true);

                    // This is the standard Client Characteristic Configuration descriptor. Writing
                    // the indication value to it, together with the local notification setting,
                    // lets the device push TX data.
                    var txDescriptor = service.GetCharacteristic(BRSP_TX_UUID).GetDescriptor(UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"));
                    txDescriptor.SetValue(BluetoothGattDescriptor.EnableIndicationValue.ToArray());
                    this._gatt.WriteDescriptor(txDescriptor);
                    break;
                case 2:
                    var characteristic = service.GetCharacteristic(BRSP_INFO_UUID);
                    this._gatt.ReadCharacteristic(characteristic);
                    break;
                case 3:
                    this.setBrspMode(BRSP_MODE_DATA);
                    break;
            }
        }

        public void debugLog(string str)
        {
        }
    }
}
