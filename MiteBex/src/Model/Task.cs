/*
 * Work task for a reseller, with scheduling fields, time used, its job, and lists of operations,
 * spare-part items and reports. The constructor fills all three lists with empty ones, so they can
 * be added to straight away. Type and State are plain ints with no enum attached.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteBex.Model
{
    /// <summary>
    /// Inside MiteBex.Model the name Task resolves to this class, not System.Threading.Tasks.Task,
    /// so code here that needs the latter must qualify it.
    /// </summary>
    public class Task
    {
        public int Id { get; set; }
        public int ResellerId { get; set; }
        public string ResponseMessage { get; set; }
        public bool Done { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? Deadline { get; set; }
        public int DurationInMinutes { get; set; }
        public bool LockedTime { get; set; }
        /// <summary>
        /// Used is a TimeSpan, while the planned length is kept as whole minutes in
        /// DurationInMinutes.
        /// </summary>
        public TimeSpan Used { get; set; }

        public string Description { get; set; }
        public string ResponseDescription { get; set; }
        public List<TaskOperation> Operations { get; set; }
        public List<TaskItem> TaskItems { get; set; }
        public List<Report> Reports { get; set; }

        public Job Job { get; set; }

        public int Type { get; set; }
        public int State { get; set; }

        /// <summary>
        /// Left out of serialized JSON when null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Color { get; set; }

        public Task()
        {
            this.TaskItems = new List<TaskItem>();
            this.Operations = new List<TaskOperation>();
            this.Reports = new List<Report>();
        }
    }
}
