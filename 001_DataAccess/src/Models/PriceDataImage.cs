using System;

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

        /// <summary>
        /// The gallery caption, one line per present field. Each " - " in the description becomes
        /// a line break, so "A - B" shows as two lines. Sold price appears only when above 0, and
        /// the auction house only when not blank.
        /// </summary>
        public string GalItemDescription
        {
            get
            {
                var desc = "";

                if (!string.IsNullOrWhiteSpace(ItemDescription))
                    desc += $"{ItemDescription.Replace(" - ", Environment.NewLine)}{Environment.NewLine}";

                if (PriceRealized > 0)
                    desc += $"Sold ${PriceRealized}{Environment.NewLine}";

                if (!string.IsNullOrWhiteSpace(AuctionHouse))
                    desc += $"{AuctionHouse}{Environment.NewLine}";

                return desc;
            }
        }
    }
}
