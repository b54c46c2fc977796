using System;

namespace Lornefen.Models
{
    /// <summary>
    /// Age is only shown when DateSnapped has a value; with no date both formatted strings read
    /// "--" whatever Age holds.
    /// </summary>
    public class SnapPrices
    {
        public long Age { get; set; }
        public DateTime? DateSnapped { get; set; }
        public string DateSnappedFormatted => DateSnapped?.ToString("MMMM d, yyyy") ?? "--";
        public string AgeFormatted
        {
            get
            {
                if (!DateSnapped.HasValue)
                {
                    return "--";
                }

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
