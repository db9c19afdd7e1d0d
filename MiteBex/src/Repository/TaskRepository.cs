/*
 * Maps workshop task operations onto web API calls through one lazily created instance. Each
 * method builds a path that starts with the token's ResellerId and sends it through WebApiWrapper.
 * Reads use GET and deserialize the JSON reply with Newtonsoft. Writes serialize a model as the
 * request body, send it with POST or PUT, and return the boolean from ExecuteNonQuery. The model
 * is often a Task or TaskOperation with only a few properties set. Apart from the instance, no
 * state is kept between calls.
 */
using MiteBex.Model;
using MiteBex.Service;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using System;

namespace MiteBex.Repository
{
    class TaskRepository
    {
        private static TaskRepository _instance;

        private TaskRepository()
        { }

        /// <summary>
        /// Creates the instance on first access and hands back that same object afterward.
        /// </summary>
        internal static TaskRepository Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new TaskRepository();

                return _instance;

            }
        }

        /// <summary>
        /// For example, ResellerId 7 and employeeId 3 give the path
        /// 7/workshop/task/list?employeeId=3. A null or empty reply yields an empty list, never
        /// null.
        /// </summary>
        internal List<Task> GetTasks(Token token, int employeeId)
        {
            Debug.WriteLine("GetTasks");
            Debug.WriteLine(string.Format("{0}/workshop/task/list?employeeId={1}", token.ResellerId, employeeId));
            var jsonString=WebApiWrapper.Execute(token, string.Format("{0}/workshop/task/list?employeeId={1}", token.ResellerId, employeeId), "GET", null);
            Debug.WriteLine(jsonString);

            if (!string.IsNullOrEmpty(jsonString))
                return JsonConvert.DeserializeObject<List<Task>>(jsonString);
           
            return new List<Task>();
        }

        /// <summary>
        /// Returns null when the reply is null or empty, so callers must check the result before
        /// use.
        /// </summary>
        internal Task GetTask(Token token, int id)
        {
            Debug.WriteLine("GetTask");
            if(token!=null)
            Debug.WriteLine(string.Format("{0}/workshop/task/Get?id={1}", token.ResellerId, id));
            var jsonString = WebApiWrapper.Execute(token, string.Format("{0}/workshop/task/Get?id={1}", token.ResellerId, id), "GET", null);
            Debug.WriteLine(jsonString);

            if (!string.IsNullOrEmpty(jsonString))
                return JsonConvert.DeserializeObject<Task>(jsonString);

            return null;
        }

        /// <summary>
        /// Posts one TaskItem to items/create, whereas AddItem posts a TaskItem to items.
        /// </summary>
        internal bool AddSparePart(Token token, TaskItem sparePart)
        {
            return WebApiWrapper.ExecuteNonQuery(token, string.Format("{0}/workshop/task/items/create", token.ResellerId), "POST", JsonConvert.SerializeObject(sparePart));
        }
        /// <summary>
        /// Sends the whole list as a single JSON array in one request.
        /// </summary>
        internal bool UpdateSpareParts(Token token, List<TaskItem> taskitems)
        {
            return WebApiWrapper.ExecuteNonQuery(token, string.Format("{0}/workshop/task/items/update", token.ResellerId), "POST", JsonConvert.SerializeObject(taskitems));
        }
        internal bool AddImage (Token token, TaskImage taskImage)
        {
            return WebApiWrapper.ExecuteNonQuery(token, string.Format("{0}/workshop/task/images/create", token.ResellerId), "POST", JsonConvert.SerializeObject(taskImage));
        }

        /// <summary>
        /// Shares its endpoint with the description update below. Only Id and ResponseId are set,
        /// so the other TaskOperation properties go out with their defaults.
        /// </summary>
        internal bool UpdateTaskOperationResponse(Token token, int operationId, int? responseId)
        {
            return WebApiWrapper.ExecuteNonQuery(token, string.Format("{0}/workshop/task/operationresponse/update", token.ResellerId), "PUT", JsonConvert.SerializeObject(new TaskOperation { Id = operationId, ResponseId = responseId }));
        }
        /// <summary>
        /// Sends a TaskOperation with only Id and Note set, to the same endpoint as the response
        /// update.
        /// </summary>
        internal bool UpdateTaskOperationResponseDescription(Token token, int jobTimeOperationId, string operationResponseDescription)
        {
            return WebApiWrapper.ExecuteNonQuery(token, string.Format("{0}/workshop/task/operationresponse/update", token.ResellerId), "PUT", JsonConvert.SerializeObject(new TaskOperation { Id = jobTimeOperationId, Note = operationResponseDescription }));
        }
        internal bool AddItem(Token token, TaskItem item)
        {
            return WebApiWrapper.ExecuteNonQuery(token, string.Format("{0}/workshop/task/items", token.ResellerId), "POST", JsonConvert.SerializeObject(item));
        }
        /// <summary>
        /// The timeSlotId is sent as the Task Id, alongside only ResponseMessage.
        /// </summary>
        internal bool UpdateTimeSlotResponseDescription(Token token, int timeSlotId, string timeSlotResponseDescription)
        {
            return WebApiWrapper.ExecuteNonQuery(token, string.Format("{0}/workshop/task/Update", token.ResellerId), "PUT", JsonConvert.SerializeObject(new Task { Id = timeSlotId, ResponseMessage = timeSlotResponseDescription}));
        }

        /// <summary>
        /// Posts the caller's start and end times and Guid for the time slot as one TaskTimeUsed
        /// body.
        /// </summary>
        internal bool RegisterTimeUsed(Token token, int timeSlotId, DateTime startTime, DateTime endTime, Guid guid)
        {
            return WebApiWrapper.ExecuteNonQuery(token, string.Format("{0}/workshop/task/registerTime", token.ResellerId), "POST", JsonConvert.SerializeObject(new TaskTimeUsed { TimeSlotId = timeSlotId, StartTime = startTime, EndTime = endTime, Guid = guid }));
        }

        /// <summary>
        /// Marks completion with a PUT whose Task body carries only the Id.
        /// </summary>
        internal bool SetTimeSlotDone(Token token, int id)
        {
            return WebApiWrapper.ExecuteNonQuery(token, string.Format("{0}/workshop/task/completed", token.ResellerId), "PUT", JsonConvert.SerializeObject(new Task { Id = id }));
        }

        /// <summary>
        /// Wraps the job, attribute and new value in a ProductAttribute body.
        /// </summary>
        internal bool UpdateProductAttribute(Token token, int jobId, int attributeId, string value)
        {
            return WebApiWrapper.ExecuteNonQuery(token, string.Format("{0}/workshop/task/updateproductattribute", token.ResellerId), "PUT", JsonConvert.SerializeObject(new ProductAttribute { ProductAttributeId = attributeId, JobId = jobId, Value = value }));
        }
    }
}
