/*
 * Records one measurement by an employee for a task and time slot, with its time, location and a
 * Data string, while GasMeasuringRequest carries only that Data string.
 */
using System;

namespace MiteBex.Model
{
    public class GasMeasuring
    {
        public int TaskId { get; set; }
        public int TimeSlotId { get; set; }
        public int EmployeeId { get; set; }
        public DateTime DateTime { get; set; }
        public string Data { get; set; }
        public string Location { get; set; }
    }

    public class GasMeasuringRequest
    {
        public string Data { get; set; }
    }
}
