/*
 * Describes the job a task refers to: the product worked on, with its identifiers and location, a
 * description and the customer. The six text properties marked for Newtonsoft.Json are left out of
 * serialized JSON when null, while Id, SeqNo and Customer are always written, Customer as null if
 * unset.
 */
using Newtonsoft.Json;

namespace MiteBex.Model
{
    public class Job
    {
        public int Id { get; set; }
        public int SeqNo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ProductDescription { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ProductChassisNo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ProductPlateNo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ProductKeyNo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ProductLocation { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        public Customer Customer { get; set; }
    }
}
