/*
 * Holds one snapshot of metal spot prices for display, with two computed labels for the snapshot
 * date and its age in days that fall back to "--" when no date is set.
 */
using System;

namespace Lornefen.Models
{
    public class SnapPrices
    {
        // Prices and changes as the server formats them; a PlusMinus starting with "-" or "0"
        // means down or flat.
        public string Gold { get; set; }
        public string Silver { get; set; }
        public string Platinum { get; set; }
        public string Palladium { get; set; }
        public string GoldChange { get; set; }
        public string SilverChange { get; set; }
        public string PlatinumChange { get; set; }
        public string PalladiumChange { get; set; }
        public string GoldPlusMinus { get; set; }
        public string SilverPlusMinus { get; set; }
        public string PlatinumPlusMinus { get; set; }
        public string PalladiumPlusMinus { get; set; }

        public long Age { get; set; }
        public DateTime? DateSnapped { get; set; }
        /// <summary>
        /// Shows the full month name, the day without padding and a four-digit year; a null date
        /// gives "--".
        /// </summary>
        public string DateSnappedFormatted => DateSnapped?.ToString("MMMM d, yyyy") ?? "--";
        public string AgeFormatted
        {
            get
            {
                if (!DateSnapped.HasValue)
                {
                    return "--";
                }

                // Age is read only once a date exists: 0 gives "Same day", 1 gives "1-day old",
                // and 5 gives "5-days old".
                return Age switch
                {
                    0 => "Same day",
                    1 => "1-day old",
                    _ => $"{Age}-days old"
                };
            }
        }
    }
}
