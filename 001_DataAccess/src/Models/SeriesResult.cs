using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// One catalog entry of a series, with where it sits in the catalog. UiParentId 0 marks a top
    /// row; ValuesProcessor.GetSeriesResults fills Children. The app also builds sponsor rows from
    /// it (IsSponsor, SponsorLogo, SponsorWebUrl) and sets IsExpanded and FontSizePrefix.
    /// </summary>
    public class SeriesResult
    {
        public long Id { get; set; }
        public long UiParentId { get; set; }
        public int SortOrder { get; set; }
        public bool IsType { get; set; }
        public bool IsSet { get; set; }
        public string Prefix { get; set; }
        public string Title { get; set; }
        public string DisplayTitle { get; set; }
        public string EntryName { get; set; }
        public string DorletorNumber { get; set; }
        public string ImageUrl { get; set; }
        public string ImageUrlSource { get; set; }
        public string Mintage { get; set; }
        public string Rarity { get; set; }
        public string CoinDate { get; set; }
        public string CoinageType { get; set; }
        public string CoinageYears { get; set; }
        public string CoinPlex { get; set; }
        public string Composition { get; set; }
        public string DenominationShort { get; set; }
        public string DenominationLong { get; set; }
        public string Desg { get; set; }
        public string Designer { get; set; }
        public string Diameter { get; set; }
        public string StrikeType { get; set; }
        public bool CalrebexValid { get; set; }
        public string CalrebexLabel { get; set; }
        public string CalrebexPublicationId { get; set; }
        public int XCatalogId { get; set; }
        public string CatalogName { get; set; }
        public string CatalogPermalink { get; set; }
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        public int SeriesId { get; set; }
        public string SeriesName { get; set; }
        public double PriceLow { get; set; }
        public double PriceHigh { get; set; }

        /// <summary>
        /// As in SearchResult, a range shows only when PriceHigh is positive.
        /// </summary>
        public bool HasPriceBounds => PriceHigh > 0;
        public bool ShowPrefix => !string.IsNullOrEmpty(Prefix);
        public int FontSizePrefix { get; set; }
        public List<SeriesResult> Children { get; set; }
        public bool IsExpanded { get; set; }
        public string ImageExpand => IsExpanded ? "close.png" : "right.png";
        public bool IsSponsor { get; set; }
        public string SponsorLogo { get; set; }
        public string SponsorWebUrl { get; set; }
    }
}
