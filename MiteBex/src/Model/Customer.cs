/*
 * Plain data holder for a customer's identity and contact details, with no behaviour of its own.
 */
namespace MiteBex.Model
{
    public class Customer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string PhoneNo { get; set; }
        public string PostalCodeCity { get; set; }
    }
}
