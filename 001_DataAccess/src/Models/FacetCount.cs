using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// Facet values and statistics for one field of a search reply; lower-case names follow the
    /// search engine's JSON.
    /// </summary>
    public class FacetCount
    {
        public List<TypeSenseCount> counts { get; set; }
        public string field_name { get; set; }
        public TypeSenseStat stats { get; set; }
    }
}
