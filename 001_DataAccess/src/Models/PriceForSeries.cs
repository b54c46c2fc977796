using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// One entry's row of the price grid. GradeItems is filled by the app, one per grade 0–70.
    /// </summary>
    public class PriceForSeries
    {
        public int CatalogId { get; set; }
        public string EntryName { get; set; }
        public List<PricingItem> PricingData { get; set; }
        public List<GradeItem> GradeItems { get; set; }
    }
}
