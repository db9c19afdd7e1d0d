/*
 * One response choice in a TaskOperation's Responses list, with a Sort key.
 */
namespace MiteBex.Model
{
    public class OperationResponse
    {
        public int Id { get; set; }

        public string Description { get; set; }

        public int Sort { get; set; }
    }
}
