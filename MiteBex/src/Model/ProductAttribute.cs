/*
 * Pairs an attribute id with a string value for the job given by JobId.
 */
namespace MiteBex.Model
{
    public class ProductAttribute
    {
        public int ProductAttributeId { get; set; }
        public int JobId { get; set; }
        public string Value { get; set; }
    }
}
