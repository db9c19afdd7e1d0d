/*
 * Spare-part line on a task and job, with supplier, part number, quantity, price and an employee
 * id; Status holds its place in the SparePartStatus sequence.
 */
namespace MiteBex.Model
{
    public class TaskItem
    {
        public int Id { get; set; }
        public int TaskId { get; set; }
        public int JobId { get; set; }
        public string PartNo { get; set; }
        public int ResellerId { get; set; }
        public int SupplierId { get; set; }
        public string Description { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public int EmployeeId { get; set; }
        /// <summary>
        /// Reads as Uknown, value 0, when never set.
        /// </summary>
        public SparePartStatus Status { get; set; }
    }
}
