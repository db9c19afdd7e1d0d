/*
 * Username and password together with a device id, for logging in.
 */
namespace MiteBex.Model
{
    public class Login
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string DeviceId { get; set; }
    }
}
