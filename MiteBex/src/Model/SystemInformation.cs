/*
 * Wraps the application version string in a single-property object.
 */
namespace MiteBex.Model
{
    public class SystemInformation
    {
        public string AppVersion { get; set; }
    }
}
