namespace DataAccess.Models
{
    /// <summary>
    /// A picture of an entry, with the sale it came from when there is one.
    /// </summary>
    public class PriceDataImage
    {
        public string ImageUrl { get; set; }
        public string ItemDescription { get; set; }
        public double PriceRealized { get; set; }
        public string AuctionHouse { get; set; }
    }
}
