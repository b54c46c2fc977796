using System.Collections.Generic;

namespace Lornefen.Models
{
    /// <summary>
    /// Where an entry sits (catalog, group, series) and which item and grade were chosen; handed
    /// from page to page as init data and kept as JSON in a login deep link.
    /// </summary>
    public class Breadcrumb
    {
        public int CatalogId { get; set; }
        public string CatalogName { get; set; }
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        public int SeriesId { get; set; }
        public string SeriesName { get; set; }

        public long EntryId { get; set; }
        public long ItemId { get; set; }
        public string ItemName { get; set; }
        public string ItemImageUrl { get; set; }
        public Dictionary<long, string> CoinDateList { get; set; }

        /// <summary>
        /// Null until a grade row is chosen.
        /// </summary>
        public int? ItemGrade { get; set; }
        public string ItemGradeLabel { get; set; }
        public bool? ItemIsCac { get; set; }

        public bool IsRootPage { get; set; }
    }
}
