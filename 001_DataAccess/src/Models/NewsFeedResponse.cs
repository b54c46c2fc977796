using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// A page of news posts; Total is the number of matches, which can exceed Blogs.Count.
    /// </summary>
    public class NewsFeedResponse : BaseResponse
    {
        public List<Blog> Blogs { get; set; }
    }
}
