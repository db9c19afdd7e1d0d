/*
 * Start and end times of work in one time slot, plus a Guid per entry.
 */
using System;

namespace MiteBex.Model
{
    public class TaskTimeUsed
    {
        public int TimeSlotId { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public Guid Guid { get; set; }
    }
}
