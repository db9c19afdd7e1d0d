/*
 * Serves as the launcher screen and decides where the app starts. OnCreate requests phone
 * permissions, sets a VM policy and starts the background checks. OnResume records the app
 * version, the server system information and a device id in DataManager, and sends the user to the
 * update screen when the installed version is older. Otherwise it tries a silent login with the
 * credentials LoginActivity saved, then opens either the task list or the login screen. Any
 * exception in either method is stored in DataManager.Error and shown by ErrorActivity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Content.PM;
using Android.OS;
using MiteBex;
using Android.Runtime;
using JalsaBex.AppCode;
using MiteBex.Model;
using Android.Preferences;
using Android.Telephony;

namespace JalsaBex
{
    [Activity(Label = "Quaviza Værksted", MainLauncher = true, Icon = "@drawable/icon")]
    public class MainActivity : BaseActivity
    {
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                bool authenticationRequired = true;

                // This version name is later parsed with System.Version, so it must be dotted
                // numbers such as 1.4.2. A malformed value throws and ends in the catch below.
                DataManager.AppVersion = PackageManager.GetPackageInfo(this.PackageName, 0).VersionName;
                DataManager.LogEntries.Add("AppVersion: " + DataManager.AppVersion);
                DataManager.SystemInformation = QuavizaApi.Instance.GetSystemInformation();
                DataManager.LogEntries.Add("SystemInformation: " + DataManager.SystemInformation?.AppVersion);
                DataManager.DeviceId = GetDeviceId();
                DataManager.LogEntries.Add("DeviceId: " + DataManager.DeviceId);
                if (!DataManager.IgnoreAppVersion)
                {
                    // The update screen opens only when server information exists and its version
                    // is higher, for example 1.4.2 < 1.5.0. Equal versions go on to login, and the
                    // return skips the login steps.
                    if (DataManager.SystemInformation != null && new Version(DataManager.AppVersion) < new Version(DataManager.SystemInformation.AppVersion))
                    {
                        StartActivity(typeof(UpdateAppActivity));
                        return;
                    }
                }


                // Login som med den senest valgte medarbejder
                ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
                // These are the credentials LoginActivity saved. If either is missing or empty,
                // the user goes to the login screen.
                string username = prefs.GetString("Username", null);
                string password = prefs.GetString("Password", null);
                if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
                {
                    Employee employee = QuavizaApi.Instance.GetEmployee(DataManager.Token, new Login()
                    {
                        Username = username,
                        Password = password,
                        DeviceId = DataManager.DeviceId
                    });
                    if (employee != null)
                    {
                        DataManager.Employee = employee;
                        DataManager.Token = new Token()
                        {
                            ResellerId = employee.ResellerId,
                            Access_token = employee.ApiKey
                        };
                        // Clearing the flag stops the check below from also opening the login
                        // screen. A rejected saved login leaves the flag true.
                        authenticationRequired = false;
                        StartActivity(typeof(TasklistActivity));
                        // Back from the next screen leaves the app instead of returning here.
                        Finish();
                    }
                }

                if (authenticationRequired)
                {
                    StartActivity(typeof(LoginActivity));
                    Finish();
                }
            }
            catch (Exception exp)
            {
                // ErrorActivity reads this field in its OnResume, so it is set before that
                // activity starts.
                DataManager.Error = exp;
                StartActivity(typeof(ErrorActivity));
            }
        }

        /// <summary>
        /// Returns the telephony device id. When that call throws or yields null, it returns a
        /// random GUID kept in shared preferences, so the same value comes back on later starts.
        /// </summary>
        private string GetDeviceId()
        {
            try
            {
                TelephonyManager telephonyManager = (TelephonyManager)ApplicationContext.GetSystemService(Context.TelephonyService);
                // A device without telephony has no id; it takes the stored one below.
                return telephonyManager.DeviceId ?? throw new InvalidOperationException("No device id");
            }
            catch
            {
                ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
                string deviceId = prefs.GetString("DeviceId", null);
                // A GUID is created and saved only when none is stored yet.
                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = System.Guid.NewGuid().ToString();
                    var edit = prefs.Edit();
                    edit.PutString("DeviceId", deviceId);
                    edit.Apply();
                }
                return deviceId;
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);


                // Runtime permissions exist from Android 6 (API 23) onward. Below that level, the
                // manifest grants them at install. Both requests use request code 10.
                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    if ((CheckSelfPermission(Android.Manifest.Permission.ReadPhoneState) != Android.Content.PM.Permission.Granted))
                    {
                        RequestPermissions(new String[] { Android.Manifest.Permission.ReadPhoneState }, 10);
                    }

                    if ((CheckSelfPermission(Android.Manifest.Permission.CallPhone) != Android.Content.PM.Permission.Granted))
                    {
                        RequestPermissions(new String[] { Android.Manifest.Permission.CallPhone }, 10);
                    }
                }

                // A builder with no options set yields an empty VM policy, which replaces any VM
                // policy set earlier.
                var builder = new Android.OS.StrictMode.VmPolicy.Builder();
                Android.OS.StrictMode.SetVmPolicy(builder.Build());

                // Start baggrunds checks i Quaviza
                AppCode.AlarmManager.Instance.Start();
            }
            catch (Exception exp)
            {
                DataManager.Error = exp;
                StartActivity(typeof(ErrorActivity));
            }
        }
    }
}
