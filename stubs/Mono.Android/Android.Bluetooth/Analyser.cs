// Stand-in for the Android platform (Mono.Android): the one simulated BLE flue-gas analyser in range: a BRSP serial peripheral that sends the reading it holds (the host's `meter`) when DATA1\r comes in on RX.
using System;
using System.Collections.Generic;
using System.Text;
using Java.Util;

namespace Android.Bluetooth
{
    internal sealed class Analyser
    {
        internal static readonly UUID Service = UUID.FromString("DA2B84F1-6279-48DE-BDC0-AFBEA0226079");
        internal static readonly UUID Info = UUID.FromString("99564A02-DC01-4D3C-B04E-3BB1EF0571B2");
        internal static readonly UUID Mode = UUID.FromString("A87988B9-694C-479C-900E-95DFA6C00A24");
        internal static readonly UUID Rx = UUID.FromString("BF03260C-7205-4C25-AF43-93B1C299D159");
        internal static readonly UUID Tx = UUID.FromString("18CDA784-4BD3-4370-85BB-BFED91EC86AF");
        internal static readonly UUID Cts = UUID.FromString("0A1934F5-24B8-4F13-9842-37BB167C6AFF");
        internal static readonly UUID Rts = UUID.FromString("FDD6B4D3-046D-4330-BDEC-1FD0C90CB43B");
        internal static readonly UUID Cccd = UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");

        // A notification carries at most the default ATT MTU (23) less its 3-byte header.
        private const int Payload = 20;
        private const byte DataMode = 1;

        internal readonly string Name = "GasAnalyser-2D5E";
        internal readonly string Address = "02:1A:4B:3C:2D:5E";
        internal readonly short Rssi = -58;

        // The reading it sends for DATA1; the host's `meter` command sets it.
        internal volatile string Reading;

        // Byte 1 is the security level it enforces: 0, none (no pairing needed).
        private readonly byte[] info = { 0, 0 };

        // The state of the current connection: BRSP mode, subscribed characteristics, the RX line so far.
        private byte mode;
        private readonly HashSet<UUID> subscribed = new HashSet<UUID>();
        private readonly List<byte> line = new List<byte>();

        // Its GATT table as a client sees it after service discovery (RX takes lines as they come, so RTS never changes and is never notified).
        internal BluetoothGattService Discover() => new BluetoothGattService(Service,
            new BluetoothGattCharacteristic(Info), new BluetoothGattCharacteristic(Mode), new BluetoothGattCharacteristic(Rx),
            new BluetoothGattCharacteristic(Tx, Cccd), new BluetoothGattCharacteristic(Cts), new BluetoothGattCharacteristic(Rts, Cccd));

        internal void Connected()
        {
            lock (this)
            {
                mode = 0;
                subscribed.Clear();
                line.Clear();
            }
        }

        // A read request: the value, or null where reading is not permitted.
        internal byte[] Read(UUID uuid) => uuid.Equals(Info) ? (byte[])info.Clone() : null;

        internal void WriteDescriptor(UUID characteristic, byte[] value)
        {
            lock (this)
            {
                if (value != null && value.Length > 0 && value[0] != 0)
                    subscribed.Add(characteristic);
                else
                    subscribed.Remove(characteristic);
            }
        }

        // A write request: the TX notifications it answers with, or null where writing is not permitted.
        internal List<byte[]> Write(UUID uuid, byte[] value)
        {
            lock (this)
            {
                var tx = new List<byte[]>();
                if (uuid.Equals(Mode) && value.Length == 1)
                    mode = value[0];
                else if (uuid.Equals(Rx))
                {
                    foreach (var b in mode == DataMode ? value : new byte[0])
                    {
                        if (b != '\r')
                        {
                            line.Add(b);
                            continue;
                        }
                        if (Encoding.ASCII.GetString(line.ToArray()) == "DATA1" && subscribed.Contains(Tx))
                        {
                            var data = Encoding.UTF8.GetBytes(Reading ?? "");
                            for (int i = 0; i < data.Length; i += Payload)
                                tx.Add(data.AsSpan(i, Math.Min(Payload, data.Length - i)).ToArray());
                            tx.Add(new byte[6]);
                        }
                        line.Clear();
                    }
                }
                else
                    return null;
                return tx;
            }
        }
    }
}
