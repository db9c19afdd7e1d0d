/*
 * Reassembles incoming BRSP data into whole messages and raises DataReceived with each one. Each
 * onDataReceived call reads the available bytes as UTF-8 and appends them to a private string
 * until a chunk ending in six NUL characters arrives. That chunk ends the message. The other
 * callbacks return without doing anything.
 */
using System;
using System.Text;
using Android.Content;
using Java.IO;

namespace JalsaBex.AppCode
{
    public class DeviceBrspCallback : BrspCallback
    {
        private Context _context = null;

        public event DataReceivedEventHandler DataReceived;
        public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);

        /// <summary>
        /// Raises the event only when a handler is attached; with no handler, the finished message
        /// is dropped.
        /// </summary>
        protected virtual void OnDataReceived(DataReceivedEventArgs e)//dataRx
        {
            if (DataReceived != null)
            {
                DataReceived(this, e);
            }
        }

        /// <summary>
        /// Text gathered from earlier chunks until the terminator arrives; it is empty between
        /// messages.
        /// </summary>
        private String data = "";

        public DeviceBrspCallback(Context context)
        {
            _context = context;
        }

        public override void onBrspModeChanged(Brsp obj)
        {
            return;
        }

        public override void onBrspStateChanged(Brsp obj)
        {
            return;
        }

        public override void onConnectionStateChanged(Brsp obj)
        {
            return;
        }

        public override void onDataReceived(Brsp obj)
        {
            byte[] buff = obj.readBytes();
            // A null read is treated as an empty chunk, which adds nothing.
            string start = "";

            if (buff != null)
            {
                start = Encoding.UTF8.GetString(buff);
            }

            //check if full json string received
            if (start.EndsWith("\0\0\0\0\0\0", StringComparison.Ordinal))
            {
                // A terminator with nothing buffered raises no event, so an empty message never
                // fires. For example, the chunks {"a": and 1} followed by a NUL chunk deliver
                // {"a":1}.
                if (!string.IsNullOrEmpty(data))
                {
                    //fire datareceive event
                    OnDataReceived(new DataReceivedEventArgs(data));
                    // Clearing after firing makes the next message start empty.
                    data = "";
                }
            }
            else
            {
                data += start;
            }
        }

        public override void onError(Brsp obj, Exception e)
        {
            return;
        }

        public override void onRssiUpdate(Brsp obj)
        {
            return;
        }

        public override void onSendingStateChanged(Brsp obj)
        {
            return;
        }
    }
}
