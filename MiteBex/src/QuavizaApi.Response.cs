/*
 * Passes updates of operation responses, their descriptions, product attributes and time-slot
 * response descriptions straight to the task repository singleton, returning its success flag
 * unchanged.
 */
using MiteBex.Model;
using MiteBex.Repository;

namespace MiteBex
{
    public partial class QuavizaApi
    {
        #region Response
        /// <summary>
        /// The nullable responseId is forwarded as it is, so a null also reaches the repository.
        /// </summary>
        public bool UpdateTaskOperationResponse(Token token, int id, int? responseId)
        {
            return TaskRepository.Instance.UpdateTaskOperationResponse(token, id, responseId);
        }

        public bool UpdateTaskOperationResponseDescription(Token token, int jobTimeOperationId, string operationResponseDescription)
        {
            return TaskRepository.Instance.UpdateTaskOperationResponseDescription(token, jobTimeOperationId, operationResponseDescription);
        }

        /// <summary>
        /// No arguments are checked at this layer; every value, including a null string, goes on to
        /// the repository.
        /// </summary>
        public bool UpdateProductAttribute(Token token, int jobId, int attributeId, string value)
        {
            return TaskRepository.Instance.UpdateProductAttribute(token, jobId, attributeId, value);
        }

        public bool UpdateTimeSlotResponseDescription(Token token, int timeSlotId, string timeSlotResponseDescription)
        {
            return TaskRepository.Instance.UpdateTimeSlotResponseDescription(token, timeSlotId, timeSlotResponseDescription);
        }
        #endregion
    }
}
