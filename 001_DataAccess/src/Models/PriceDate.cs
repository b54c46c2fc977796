using System;

namespace DataAccess.Models
{
    /// <summary>
    /// A price on a date: a history point, or an auction record with its lot (Title, ImageUrl,
    /// AuctionHouse, Url).
    /// </summary>
    public class PriceDate
    {
        public DateTime Date { get; set; }
        public double Price { get; set; }
        public string Title { get; set; }
        public string ImageUrl { get; set; }
        public string AuctionHouse { get; set; }
        public string Url { get; set; }
        public string DisplayDate => Date.ToString("MM/dd/yyyy");
        public string DisplayPrice => Price.ToString("C0");
    }
}
