/*
 * Id of a time slot together with a response message string.
 */
namespace MiteBex.Model
{
    public class TimeSlot
    {
        public int Id { get; set; }
        public string ResponseMessage { get; set; }
    }
}
