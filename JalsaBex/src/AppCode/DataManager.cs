/*
 * Keeps process-wide state in static properties that any code can read and write without holding
 * an instance: the employee, the current and listed tasks, the current item, the Bluetooth device
 * and link objects, token and version data, and gas readings.
 */
using Android.Bluetooth;
using MiteBex.Model;
using System;
using System.Collections.Generic;

namespace JalsaBex.AppCode
{
    public class DataManager
    {
        /// <summary>
        /// The constructor does nothing; every property is static, so all instances see the same
        /// values.
        /// </summary>
        public DataManager()
        {
        }

        public static Employee Employee { get; set; }
        public static MiteBex.Model.Task Task { get; set; }
        public static int ExecuteTaskId { get; set; }
        public static int TaskId { get; set; }

        public static DateTime ExecuteStartTime { get; set; }
        public static Item Item { get; set; }

        public static BluetoothDevice BluetoothDevice { get; set; }
        public static string BluetoothDeviceReading { get; set; }
        /// <summary>
        /// LogEntries starts as an empty list, so callers can append without a null check; the
        /// other reference properties stay null until assigned.
        /// </summary>
        public static List<string> LogEntries { get; set; } = new List<string>();

        public static List<MiteBex.Model.Task> Tasks { get; set; }

        public static Token Token { get; set; }

        /// <summary>
        /// Nullable, so null means no Guid has been set yet.
        /// </summary>
        public static Guid? Guid { get; set; }

        public static string CO { get; set; }
        public static string CO2 { get; set; }
        public static string CORef { get; set; }

        public static DeviceBrspCallback DeviceBrspCallback { get; set; }
        public static Brsp Brsp{ get; set; }
        public static int ReportId { get; set; }

        public static int JobId { get; set; }
        public static string AppVersion { get; set; }
        public static SystemInformation SystemInformation { get; set; }

        public static bool IgnoreAppVersion { get; set; }
        public static bool ReloadGasReport { get; set; }
        public static string DeviceId { get; set; }

        /// <summary>
        /// Readable anywhere but settable only inside this assembly.
        /// </summary>
        public static Exception Error { get; internal set; }
    }
}
