// Stand-in for the Quaviza web API: the data it holds in memory, seeded from a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiteBex.Model;
using Newtonsoft.Json;

namespace QuavizaServer
{
    public class Store
    {
        public string AppVersion;
        public List<Employee> Employees = new List<Employee>();
        public List<TaskRecord> Tasks = new List<TaskRecord>();
        public List<Item> Items = new List<Item>();
        /// <summary>Gas reports by WorkShopOrderJobTimesId (the task id).</summary>
        public Dictionary<int, GasReport> GasReports = new Dictionary<int, GasReport>();

        /// <summary>Reads the seed and turns its start offsets (minutes from now) into local times.</summary>
        public static Store Load(string file)
        {
            var store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(file));
            var now = DateTime.Now;
            now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Local);
            foreach (var t in store.Tasks)
            {
                t.Task.Start = t.StartOffsetMinutes == null ? (DateTime?)null : now.AddMinutes(t.StartOffsetMinutes.Value);
                if (t.DeadlineOffsetMinutes != null) t.Task.Deadline = now.AddMinutes(t.DeadlineOffsetMinutes.Value);
                if (t.UsedMinutes > 0)
                    t.AddTime(new TaskTimeUsed { TimeSlotId = t.Task.Id, StartTime = t.Task.Start ?? now, EndTime = (t.Task.Start ?? now).AddMinutes(t.UsedMinutes), Guid = Guid.NewGuid() });
            }
            return store;
        }

        public Employee Employee(int resellerId, string apiKey) =>
            Employees.FirstOrDefault(e => e.ResellerId == resellerId && !string.IsNullOrEmpty(apiKey) && e.ApiKey == apiKey);

        public TaskRecord FindTask(int resellerId, int id) => Tasks.FirstOrDefault(t => t.Task.ResellerId == resellerId && t.Task.Id == id);
    }

    /// <summary>A task as the server keeps it: the API's task plus whose it is and what it was sent.</summary>
    public class TaskRecord
    {
        public int EmployeeId;
        public int? StartOffsetMinutes;
        public int? DeadlineOffsetMinutes;
        public int UsedMinutes;
        public MiteBex.Model.Task Task;
        public Dictionary<Guid, TaskTimeUsed> Times = new Dictionary<Guid, TaskTimeUsed>();
        public List<TaskImage> Images = new List<TaskImage>();

        /// <summary>One entry per Guid; Used is the sum of the entries.</summary>
        public void AddTime(TaskTimeUsed entry)
        {
            Times[entry.Guid] = entry;
            Task.Used = TimeSpan.FromTicks(Times.Values.Sum(e => (e.EndTime - e.StartTime).Ticks));
        }
    }
}
