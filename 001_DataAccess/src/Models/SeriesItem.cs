/*
 * Describes one series in a catalog. It holds the series' names, description, image, sort order
 * and permalink, and the group and catalog it belongs to. It also holds grade lists, marketplace
 * and link fields, a child count, an active flag and sponsor details.
 */
using System.Collections.Generic;

namespace DataAccess.Models
{
    public class SeriesItem
    {
        public int Id { get; set; }
        public string SeriesName { get; set; }
        public string Name { get; set; }
        public int SortOrder { get; set; }
        public string Permalink { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public string ImageUrlSource { get; set; }
        public int ImageId { get; set; }
        public string EbayTitle { get; set; }
        public string HaUrl { get; set; }
        public string DlrcUrl { get; set; }
        public string CoinWorldCategory { get; set; }
        public string AmazonCategory { get; set; }
        public string AmazonDenomination { get; set; }
        public string AmazonTimePeriod { get; set; }
        public string ValidGrades { get; set; }
        public string ValidGradesCpg { get; set; }
        public string DecimalGrades { get; set; }
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        public string GroupPermalink { get; set; }
        public int XCatalogId { get; set; }
        public string CatalogName { get; set; }
        public string CatalogPermalink { get; set; }
        /// <summary>
        /// Count reported with the record. Nothing here ties it to the size of CatalogEntries or
        /// Images.
        /// </summary>
        public int NumChildren { get; set; }
        public bool Active { get; set; }
        public double AspectRatio { get; set; }
        /// <summary>
        /// Typed as object, so each entry comes through untyped and callers must cast or inspect it
        /// before use.
        /// </summary>
        public List<object> CatalogEntries { get; set; }
        public List<PriceDataImage> Images { get; set; }
        /// <summary>
        /// Stands apart from SeriesName and Name, and nothing here derives one from another.
        /// </summary>
        public string DisplayName { get; set; }
        public bool IsSponsor { get; set; }
        public string SponsorLogo { get; set; }
        public string SponsorWebUrl { get; set; }
    }
}
