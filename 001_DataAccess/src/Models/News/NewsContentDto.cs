/*
 * Holds one piece of a news item's content, with its parent NewsDto.
 */
namespace DataAccess.Models.News
{
    public class NewsContentDto : DtoBase
    {
        public string Content { get; set; }
        public int SortOrder { get; set; }
        public NewsDto News { get; set; }
    }
}
