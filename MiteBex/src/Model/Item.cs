/*
 * Stock item a reseller gets from a supplier, with part number, EAN, name and price, and stock,
 * reserved and available quantities that may each be null.
 */
namespace MiteBex.Model
{
    public class Item
    {
        public int Id { get; set; }
        public int ResellerId { get; set; }
        public int SupplierId { get; set; }
        public string PartNo { get; set; }
        public string EAN { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public decimal? StockQuantity { get; set; }
        public decimal? ReservedQuantity { get; set; }
        public decimal? AvailableQuantity { get; set; }
    }
}
