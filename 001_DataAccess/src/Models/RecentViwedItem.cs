/*
 * Stored as a row in a local SQLite table for one catalog entry a customer viewed. LocalId is the
 * auto-numbered database key, separate from Id, the entry's own identifier. Nothing here makes Id
 * unique, so one entry can occupy several rows.
 */
using System;
using SQLite;

namespace DataAccess.Models
{
    public class RecentViwedItem
    {
        [PrimaryKey]
        [AutoIncrement]
        public int LocalId { get; set; }
        public long Id {get;set;}
        public int IntRef {get;set;}
        public int ParentIntRef {get;set;}
        public string DorletorNumber {get;set;}
        public string Title {get;set;}
        public string DisplayTitle {get;set;}
        public string Mintage { get; set; }
        public string Rarity { get; set; }
        public bool IsType { get; set; }
        public bool IsSet { get; set; }
        public string ImageUrl { get; set; }
        public string ImageUrlSource { get; set; }
        public string SeriesName { get; set; }
        public long CustId {get;set;}
        /// <summary>
        /// Defaults to the UTC moment the object is created, so a new row carries its view time
        /// unless a caller overwrites it.
        /// </summary>
        public DateTimeOffset ViewedAt { get; set; } = DateTimeOffset.UtcNow;
        public double PriceLow { get; set; }
        public double PriceHigh { get; set; }
        /// <summary>
        /// Reads only PriceHigh. Low 0 with high 25 counts as bounded, while high 0 does not,
        /// whatever PriceLow holds.
        /// </summary>
        public bool HasPriceBounds => PriceHigh > 0;
        public string CatalogName { get; set; }
    }
}
