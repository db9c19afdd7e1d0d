/*
 * Image for a task and job, linked to an employee id, carried as raw bytes with a name and a note.
 */
using System;

namespace MiteBex.Model
{
    public class TaskImage
    {
        public int TaskId { get; set; }
        public Byte[] BitmapData { get; set; }
        public int EmployeeId { get; set; }
        public string Note { get; set; }
        public string Name { get; set; }
        public int JobId { get; set; }
    }
}
