/*
 * A single lazily created instance serves as the library's entry point for login, system
 * information, task, time registration and item calls. Each call hands the caller's token to a
 * repository singleton. Only GetTask adds logic of its own, dropping item rows with no content.
 */
using MiteBex.Model;
using System.Collections.Generic;
using MiteBex.Repository;
using System.Linq;
using System;

namespace MiteBex
{
    public partial class QuavizaApi
    {
        /// <summary>
        /// This holds the one shared instance; the private constructor means it can only come from
        /// Instance.
        /// </summary>
        private static QuavizaApi _instance;
        private QuavizaApi()
        {
        }

        public static QuavizaApi Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new QuavizaApi();
                return _instance;
            }
        }

        #region Login and system information
        public Employee GetEmployee(Token token, Login login)
        {
            return LoginRepository.Instance.GetEmployee(token, login);
        }

        public SystemInformation GetSystemInformation()
        {
            return UtilRepository.Instance.GetSystemInformation();
        }

        #endregion

        public List<Task> GetTasks(Token token, int employeeId)
        {
            return TaskRepository.Instance.GetTasks(token, employeeId);
        }

        public Task GetTask(Token token, int id)
        {
            Task task = TaskRepository.Instance.GetTask(token, id);
            // A null task from the repository is returned as it is, without filtering.
            if (task != null)
            {
                // An item is kept if it has any content: a positive Quantity or Price, or a
                // non-empty PartNo or Description. For example, Quantity 0, Price 0 and an empty
                // PartNo and Description is dropped, while Quantity 0 with PartNo set is kept.
                task.TaskItems = task.TaskItems
                    .Where(m => m.Quantity > 0 || m.Price > 0 || !string.IsNullOrEmpty(m.PartNo) || !string.IsNullOrEmpty(m.Description))
                    .ToList();
            }
            return task;
        }

        #region Registration of time used
        public bool RegisterTimeUsed(Token token, int timeSlotId, DateTime startTime, DateTime endTime, Guid guid)
        {
            return TaskRepository.Instance.RegisterTimeUsed(token, timeSlotId, startTime, endTime, guid);
        }

        public bool SetTaskTimeSlotDone(Token token, int timeSlotId)
        {
            return TaskRepository.Instance.SetTimeSlotDone(token, timeSlotId);
        }

        #endregion

        #region Items
        public Item GetItemFromSearch(Token token, int taskId, string searchText, int resellerId)
        {
            return ItemRepository.Instance.Search(token, taskId, searchText, resellerId);
        }

        public bool AddItem(Token token, TaskItem item)
        {
            return TaskRepository.Instance.AddItem(token, item);
        }
		#endregion        
    }
}
