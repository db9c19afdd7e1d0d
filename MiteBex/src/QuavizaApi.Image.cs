/*
 * Forwards attaching an image to a task to the task repository and returns its success flag.
 */
using MiteBex.Model;
using MiteBex.Repository;

namespace MiteBex
{
    public partial class QuavizaApi
    {
        #region Image
        public bool AddImageToTask(Token token, TaskImage taskImage)
        {
            return TaskRepository.Instance.AddImage(token, taskImage);
        }
        #endregion
    }
}
