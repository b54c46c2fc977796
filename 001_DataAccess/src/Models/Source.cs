/*
 * Lookup record that Datum also copies as SourceId and SourceName.
 */
namespace DataAccess.Models
{
    public class Source
    {
        public long Id { get; set; }
        public string SourceName { get; set; }
        public long SortOrder { get; set; }
    }
}
