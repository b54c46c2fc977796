/*
 * Holds one page of news items plus status counts; GetNewsItem reads only the first item of News.
 */
using System.Collections.Generic;

namespace DataAccess.Models.News
{
    public class NewsResponse
    {
        public List<NewsDto> News { get; set; }
        public int Published { get; set; }
        public int Drafted { get; set; }
        public int Trashed { get; set; }
        public int Pages { get; set; }
        public int Page { get; set; }
    }
}
