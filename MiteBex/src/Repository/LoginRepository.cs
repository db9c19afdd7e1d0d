/*
 * Looks up the employee for a login by POSTing the serialized Login to the access login route,
 * returning the deserialized Employee or null.
 */
using MiteBex.Model;
using MiteBex.Service;
using Newtonsoft.Json;

namespace MiteBex.Repository
{
    class LoginRepository
    {
        static LoginRepository _instance;
        private LoginRepository()
        {
        }

        internal static LoginRepository Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LoginRepository();
                return _instance;
            }
        }

        internal Employee GetEmployee(Token token, Login login)
        {
            var response = WebApiWrapper.Execute(token, $"access/login/employee", "POST", JsonConvert.SerializeObject(login));
            // A null or empty response string means no employee, so null is returned instead of
            // deserializing.
            if (!string.IsNullOrEmpty(response))
                return JsonConvert.DeserializeObject<Employee>(response);
            return null;
        }
    }
}
