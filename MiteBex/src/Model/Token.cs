/*
 * Access token tied to a reseller id; the SparePartStatus enum used by TaskItem sits beside it.
 */
namespace MiteBex.Model
{
    public class Token
    {
        public int ResellerId { get; set; }
        public string Access_token { get; set; }
    }

    /// <summary>
    /// Values run without gaps from 0 to 15, and Uknown at 0 is what an unset status reads as.
    /// </summary>
    public enum SparePartStatus
    {
        Uknown = 0,
        InStock = 1,
        NotOnStock = 2,
        Requisition = 3,
        InOrder = 4,
        Ordered = 5,
        Reserved = 6,
        Scanned = 7,
        New = 8,
        PartsRequest = 9,
        PartsReceived = 10,
        InstallPart = 11,
        PartInstalled = 12,
        DriverPay = 13,
        Closed = 14,
        Confirmed = 15
    }    
}
