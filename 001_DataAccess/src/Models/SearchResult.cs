/*
 * Flat record for one catalog entry from a search. It joins the entry's own details with the
 * series, group and catalog it belongs to, each with id, sort key, name and permalink. Most
 * members are plain values. Two are computed: HasPriceBounds reads only PriceHigh, and BreadCrumb
 * joins the catalog, series and group names into one path.
 */
using System;

namespace DataAccess.Models
{
    public class SearchResult
    {
        public long EntryId { get; set; }
        public int IntRef { get; set; }
        public int ParentIntRef { get; set; }
        public string Title { get; set; }
        public string DisplayTitle { get; set; }
        public string EntryName { get; set; }
        public string DorletorNumber { get; set; }
        public string CoinDate { get; set; }
        public string DenominationShort { get; set; }
        public string DenominationLong { get; set; }
        public string Variety { get; set; }
        public string Variety2 { get; set; }
        public string Desg { get; set; }
        public string Other { get; set; }
        public string Prefix { get; set; }
        public string MintMark { get; set; }
        public string Composition { get; set; }
        public string Mintage { get; set; }
        public string Rarity { get; set; }
        public string StrikeType { get; set; }
        public string CoinageType { get; set; }
        public string CoinageYears { get; set; }
        public string MintLocation { get; set; }
        public string Diameter { get; set; }
        public string Fineness { get; set; }
        public string WeightGrams { get; set; }
        public string WeightOunces { get; set; }
        public string Designer { get; set; }
        public string Edge { get; set; }
        public string GeneralNotes { get; set; }
        public string ObverseDescription { get; set; }
        public string ReverseDescription { get; set; }
        public string Krause { get; set; }
        public string CoinPlex { get; set; }
        public string Ngc { get; set; }
        public int EbayCategory1 { get; set; }
        public int EbayCategory2 { get; set; }
        public bool CalrebexValid { get; set; }
        public bool PrintGreyValid { get; set; }
        public bool PrintCpgValid { get; set; }
        public string CalrebexLabel { get; set; }
        public bool IsType { get; set; }
        public bool IsSet { get; set; }
        public string ImageUrl { get; set; }
        public string Permalink { get; set; }
        public string CalrebexPublicationId { get; set; }
        public string TypeChildIds { get; set; }
        public int EntrySort { get; set; }
        public int SeriesId { get; set; }
        public int SeriesSort { get; set; }
        public string SeriesName { get; set; }
        public string SeriesPermalink { get; set; }
        public int GroupId { get; set; }
        public int GroupSort { get; set; }
        public string GroupName { get; set; }
        public string GroupPermalink { get; set; }
        public int CatalogId { get; set; }
        public int CatalogSort { get; set; }
        public string CatalogName { get; set; }
        public string CatalogPermalink { get; set; }
        public DateTime LastMod { get; set; }
        public string LastModBy { get; set; }
        public bool IsFirstInList { get; set; }
        public string SearchDate { get; set; }
        public string ImageUrlSource { get; set; }
        public double PriceLow { get; set; }
        public double PriceHigh { get; set; }

        /// <summary>
        /// True whenever PriceHigh is above zero, whatever PriceLow holds. A high of zero or below
        /// means the range is treated as absent.
        /// </summary>
        public bool HasPriceBounds => PriceHigh > 0;

        /// <summary>
        /// Builds the path in the order catalog, series, group. Catalog "A", series "B" and group
        /// "C" give "A ᐳ B ᐳ C". A null series or group is skipped, but an empty string still adds
        /// a separator: group "" gives "A ᐳ B ᐳ ".
        /// </summary>
        public string BreadCrumb
        {
            get
            {
                // A null catalog starts the path empty, so catalog null with series "B" gives " ᐳ
                // B", with a leading separator.
                string res = ((CatalogName) ?? "");

                if (SeriesName != null)
                    res = res +  " ᐳ " + SeriesName;

                // Checked apart from the series, so catalog "A", series null and group "G" give "A
                // ᐳ G".
                if (GroupName != null)
                    res = res +  " ᐳ " + GroupName;

                return res;
            }
        }
     
    }
}
