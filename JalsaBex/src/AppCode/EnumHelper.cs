/*
 * Maps a numeric task state to the string resource id used to display it.
 */
using MiteBex.Model;

namespace JalsaBex.AppCode
{
    internal class EnumHelper
    {
        internal static int GetTaskStateResourceString(int state)
        {
            // States -1 through 5 each have their own resource; any other number, such as 9, falls
            // back to the Intervene label used for -1.
            switch (state)
            {
                case -1: return Resource.String.TaskStateIntervene;
                case 0: return Resource.String.TaskStateReady;
                case 1: return Resource.String.TaskStateStarted;
                case 2: return Resource.String.TaskStateBreak;
                case 3: return Resource.String.TaskStatePaused;
                case 4: return Resource.String.TaskStateFinished;
                case 5: return Resource.String.TaskStateReported;
                default: return Resource.String.TaskStateIntervene;
            }
        }
    }
}
