/*
 * Fetches system information from the web API through a lazily created single instance. Returns
 * null when the reply is null or empty.
 */
using MiteBex.Model;
using MiteBex.Service;
using Newtonsoft.Json;

namespace MiteBex.Repository
{
    public class UtilRepository
    {

        private static UtilRepository _instance;

        private UtilRepository()
        { }

        internal static UtilRepository Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new UtilRepository();

                return _instance;

            }
        }

        internal SystemInformation GetSystemInformation()
        {
            // Passes a null token and a path with no reseller prefix, unlike the task calls.
            var jsonString = WebApiWrapper.Execute(null, "workshop/util/systeminformation", "GET", null);
            if (!string.IsNullOrEmpty(jsonString))
                return JsonConvert.DeserializeObject<SystemInformation>(jsonString);
            return null;
        }
    }
}
