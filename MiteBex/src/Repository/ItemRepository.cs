/*
 * Searches items for a task by POSTing the task id and search text as JSON to the reseller's
 * workshop item search route, then deserializes the reply into an Item.
 */
using MiteBex.Model;
using MiteBex.Service;
using Newtonsoft.Json;

namespace MiteBex.Repository
{
    class ItemRepository
    {
        static ItemRepository _instance;
        private ItemRepository()
        {
        }

        internal static ItemRepository Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ItemRepository();
                return _instance;
            }
        }

        internal Item Search(Token token, int taskId, string searchText, int resellerId)
        {
            var response = WebApiWrapper.Execute(token, $"{token.ResellerId}/workshop/item/search", "POST", JsonConvert.SerializeObject(new { id = taskId, text = searchText }));
            // A null or empty response yields null instead of a deserialization attempt.
            if (!string.IsNullOrEmpty(response))
                return JsonConvert.DeserializeObject<Item>(response);
            return null;
        }
    }
}
