/*
 * Holds a customer log entry with its category, carried both as a nested CustLogCategory and as
 * CustLogCategoryId. The classes only hold values, so the two are not kept in agreement.
 */
namespace DataAccess.Models
{
    public class CustomerLog
    {
        public string LogEntry { get; set; }
        /// <summary>
        /// CreatedDate stays a string, and CreatedDateDisplay is a separate string; no parsing
        /// happens here.
        /// </summary>
        public string CreatedDate { get; set; }
        public string CreatedDateDisplay { get; set; }
        public bool IsSystemEntry { get; set; }
        public string CreatedBy { get; set; }
        public CustLogCategory CustLogCategory { get; set; }
        public long CustLogCategoryId { get; set; }
        public long Id { get; set; }
        public bool Active { get; set; }
        public string LastMod { get; set; }
        public string LastModBy { get; set; }
    }

    public class CustLogCategory
    {
        public string Category { get; set; }
        public bool IsDisplayContact { get; set; }
        public bool IsDisplayActivity { get; set; }
        public long SortOrder { get; set; }
        public long Id { get; set; }
        public bool Active { get; set; }
        public string LastMod { get; set; }
        public string LastModBy { get; set; }
    }
}
