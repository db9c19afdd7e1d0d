/*
 * Signs a user in by name and password. The button handler sends the credentials and the device id
 * to the API. On success it stores the returned employee in DataManager, along with a token built
 * from that employee. It then saves the credentials to default shared preferences and opens the
 * task list. MainActivity reads the same preference keys to sign in automatically on the next
 * start.
 */
using System;

using Android.App;
using Android.Content;
using Android.Preferences;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using JalsaBex.AppCode;
using MiteBex;
using MiteBex.Model;

namespace JalsaBex
{
    [Activity(Label = "LoginActivity")]
    public class LoginActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Login);

            // The login button uses the layout id btnCreateOrder.
            Button btnLogin = FindViewById<Button>(Resource.Id.btnCreateOrder);
            btnLogin.Click += BtnLogin_Click;

            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if ((CheckSelfPermission(Android.Manifest.Permission.Internet) != Android.Content.PM.Permission.Granted))
                {
                    RequestPermissions(new String[] { Android.Manifest.Permission.Internet }, 10);
                }
            }
        }

        private void BtnLogin_Click(object sender, EventArgs e)
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);

            EditText txtUsername = FindViewById<EditText>(Resource.Id.txtUsername);
            EditText txtPassword = FindViewById<EditText>(Resource.Id.txtPassword);

            // A null result from GetEmployee counts as rejected credentials. The current
            // DataManager token is sent along with the request.
            Employee employee = QuavizaApi.Instance.GetEmployee(DataManager.Token, new Login() { 
                Username = txtUsername.Text,
                Password = txtPassword.Text,
                DeviceId = DataManager.DeviceId
            });

            if (employee != null)
            {
                DataManager.Employee = employee;
                // The token is rebuilt from the employee's reseller id and API key, replacing the
                // one used for the login call.
                DataManager.Token = new Token() { ResellerId = employee.ResellerId, Access_token = employee.ApiKey };

                // Save
                ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
                ISharedPreferencesEditor edit = prefs.Edit();

                // These are the keys MainActivity reads, and both values must be non-empty there
                // for the automatic login to run.
                edit.PutString("Username", employee.Username);
                edit.PutString("Password", employee.Password);
                edit.Apply();
                // End saving
                StartActivity(typeof(TasklistActivity));
            }
            else
            {
                // On failure only the password field is cleared, so the username stays for another
                // attempt.
                RunOnUiThread(() =>
                {
                    txtPassword.Text = "";
                });
                Toast.MakeText(this, Resource.String.accessDenied, ToastLength.Long).Show();

            }
        }
    }
}
