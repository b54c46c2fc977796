using System;
using SQLite;

namespace DataAccess.Models
{
   /// <summary>
   /// Row of the local SQLite search-history table linking a keyword to the entry it led to.
   /// </summary>
   public class SearchHistoryItem
    {
        /// <summary>
        /// Local auto-increment key; EntryId is the catalog entry and may repeat across rows.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }  // local auto-increment

        public long EntryId { get; set; }
        public string SearchKeyword { get; set; } //the search the was used to select the EntryId
        public long CustId { get; set; }  // the customerId assocaited with this search/select

        /// <summary>
        /// Has no default, so unset rows store the default DateTimeOffset value.
        /// </summary>
        public DateTimeOffset SearchedAt { get; set; }
        public string DorletorNumber { get; set; }
        public string SeriesName { get; set; }   // the human readable series name
        /// <summary>
        /// Holds the series id; the name is used as written by callers and the mapping layer.
        /// </summary>
        public int SeriedId { get; set; }
        public string GroupName { get; set; } // the human readable grouip name
        public int GroupId { get; set; }   //the GroupId for this item

    }
}
