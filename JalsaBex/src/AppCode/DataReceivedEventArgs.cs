using System;

namespace JalsaBex.AppCode
{
    /// <summary>
    /// Carries one complete reading assembled by DeviceBrspCallback.
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        public string Data { get; set; }//use to store the data json string

        public DataReceivedEventArgs(string data) : base()
        {
            Data = data;
        }
    }
}
