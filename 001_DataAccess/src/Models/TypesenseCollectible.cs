/*
 * Models a collectible document from a search index and converts it to the app's SearchResult
 * shape. ToSearchResult copies the fields the two types share and gives the rest fixed empty,
 * zero, false or default values. The smaller classes describe the search response around such
 * documents. TypeSenseSearchResponse<T> extends BaseResponse with counts, paging, request
 * parameters, timing and facet counts, plus a hit list in which each hit wraps one T.
 */
using System;

namespace DataAccess.Models
{
    public class TypesenseCollectible
    {
        public string BnbNumber { get; set; }
        public string Catalog { get; set; }
        public int CatalogSort { get; set; }
        public int Catalog_id { get; set; }
        public string CoinDate { get; set; }
        public string Denomination { get; set; }
        public string Description { get; set; }
        public string Designation { get; set; }
        public string Designer { get; set; }
        public string EntryImageSource { get; set; }
        public string EntryImageUrl { get; set; }
        public string EntryName { get; set; }
        public int EntrySort { get; set; }
        public string Group { get; set; }
        public int GroupSort { get; set; }
        public int Group_id { get; set; }
        public long Id { get; set; }
        public bool IsSet { get; set; }
        public bool IsType { get; set; }
        public string MintMark { get; set; }
        public string DorletorNumber { get; set; }
        public string PickNumber { get; set; }
        public string Series { get; set; }
        public int SeriesSort { get; set; }
        public int Series_id { get; set; }
        public int SortOrder { get; set; }
        public string Prefix { get; set; }
        /// <summary>
        /// Held as decimal here but as double on SearchResult, and ToSearchResult performs the
        /// conversion.
        /// </summary>
        public decimal PriceHigh { get; set; }
        public decimal PriceLow { get; set; }
        public string GroupPermalink { get; set; }
        public string SeriesPermalink { get; set; }
        public long UiParentId { get; set; }

        /// <summary>
        /// String fields with no source get empty text rather than null. Mapped fields such as
        /// GroupName or SeriesName keep whatever the document holds, null included, which
        /// BreadCrumb then skips.
        /// </summary>
        public SearchResult ToSearchResult()
        {
            // Prices are cast from decimal to double, so a PriceHigh of 12.50 becomes 12.5. With
            // PriceHigh 0 the result's HasPriceBounds is false. EntryName fills both EntryName and
            // DisplayTitle, Denomination fills the short and long forms, CoinDate fills SearchDate
            // too, and LastMod gets DateTime's default value.
            return new SearchResult
            {
                CatalogSort = this.CatalogSort,
                Designer=this.Designer,
                SeriesId = Series_id,
                Composition = "",
                Desg = Designation,
                Diameter = "",
                Edge = "",
                EntryName = EntryName,
                DisplayTitle = EntryName,
                Mintage = MintMark,
                Fineness = "",
                Krause = "",
                CatalogId = Catalog_id,
                CatalogName = Catalog,
                CatalogPermalink = "",
                GroupId = Group_id,
                Ngc = "",
                Other = "",
                CoinageType = "",
                CoinageYears = "",
                CoinDate = CoinDate,
                CoinPlex = "",
                DenominationLong = Denomination,
                DenominationShort = Denomination,
                CalrebexLabel = "",
                CalrebexValid = false,
                DorletorNumber = DorletorNumber,
                ImageUrlSource = EntryImageSource,
                GroupName = Group,
                Permalink = SeriesPermalink,
                Prefix = Prefix,
                EntryId = this.Id,
                ImageUrl = EntryImageUrl,
                Rarity = "",
                Title = "",
                Variety = "",
                IsSet = this.IsSet,
                IsType = this.IsType,
                SeriesName = Series,
                GroupPermalink = GroupPermalink,
                Variety2 = "",
                EbayCategory1 = 0,
                EbayCategory2 = 0,
                EntrySort = EntrySort,
                MintMark = MintMark,
                GeneralNotes = "",
                GroupSort = GroupSort,
                SeriesSort = SeriesSort,
                SeriesPermalink = SeriesPermalink,
                SearchDate = CoinDate,
                IntRef = 0,
                PriceLow = (double)PriceLow,
                PriceHigh = (double)PriceHigh,
                StrikeType = "",
                CalrebexPublicationId = "",
                LastMod = new DateTime(),
                MintLocation = "",
                ObverseDescription = "",
                IsFirstInList = false,
                ReverseDescription = "",
                WeightGrams = "",
                WeightOunces = "",
                LastModBy = "",
                ParentIntRef = 0,
                PrintCpgValid = false,
                PrintGreyValid = false,
                TypeChildIds = "",
            };
        }


    }

    /// <summary>
    /// One facet value, with its count and a highlighted form of the value.
    /// </summary>
    public class TypeSenseCount
    {
        public int count { get; set; }
        public string highlighted { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// One search hit holding its document as T. With T as TypesenseCollectible, the document can
    /// go straight to ToSearchResult.
    /// </summary>
    public class TypeSenseHit<T>
    {
        public T document { get; set; }
    }
    /// <summary>
    /// Parameters reported with a search response: the collection name, the page size and the query
    /// text q.
    /// </summary>
    public class TypeSenseRequestParams
    {
        public string collection_name { get; set; }
        public int per_page { get; set; }
        public string q { get; set; }
    }

    public class TypeSenseSearchResponse<T> : BaseResponse
    {
        public System.Collections.Generic.List<FacetCount> facet_counts { get; set; }
        /// <summary>
        /// found, out_of and page are plain integers. Nothing here checks that the hits count
        /// agrees with found.
        /// </summary>
        public int found { get; set; }
        public System.Collections.Generic.List<TypeSenseHit<T>> hits { get; set; }
        public int out_of { get; set; }
        public int page { get; set; }
        public TypeSenseRequestParams request_params { get; set; }
        public bool search_cutoff { get; set; }
        public int search_time_ms { get; set; }
    }

    /// <summary>
    /// Numeric summary of a field: a value count plus average, maximum, minimum and sum, each
    /// nullable so that an absent figure stays null rather than zero.
    /// </summary>
    public class TypeSenseStat
    {
        public int total_values { get; set; }
        public double? avg { get; set; }
        public double? max { get; set; }
        public double? min { get; set; }
        public double? sum { get; set; }
    }
}
