/*
 * Represents a news article as received, with its author, content blocks and string-valued
 * categories. ToBlog copies a subset of these fields into a Blog; DateToPublish, Status, Tags and
 * the approval flags are not carried over.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Models.News
{
    public class NewsDto : DtoBase
    {
        public DateTime DatePosted { get; set; }
        public DateTime DateToPublish { get; set; }
        public string DateToPublishDisplay { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        public string FeaturedImageUrl { get; set; }
        public string FeaturedImageCaption { get; set; }
        public string FeaturedYouTubeId { get; set; }
        public string RssImageUrl { get; set; }
        public string Permalink { get; set; }
        public string Status { get; set; }
        public string Categories { get; set; }
        public string Publications { get; set; }
        public string Tags { get; set; }
        public bool IsScraped { get; set; }
        public bool IsApproved { get; set; }
        public CustomerDto Customer { get; set; }
        public List<NewsContentDto> NewsContents { get; set; }

        /// <summary>
        /// A null Customer throws NullReferenceException, and a null NewsContents throws from
        /// FirstOrDefault. An empty NewsContents gives a null PostContent.
        /// </summary>
        public Blog ToBlog()
        {
            // Only the first content block is used, whatever its SortOrder. Categories becomes a
            // one-item list, so "Coins,Notes" stays one string rather than two entries.
            var blog = new Blog()
            {
                Id = this.Id,
                Author = new Author { FirstName = Customer.FirstName },
                Permalink = Permalink,
                PostSummary = Summary,
                PostContent = NewsContents.FirstOrDefault()?.Content,
                PostDate = DatePosted,
                PostTitle = Title,
                CatalogEntries = new List<object> { Categories },
                PostMainImageUrl = FeaturedImageUrl,
                FeaturedYouTubeId = FeaturedYouTubeId,
                PostDateToPublishDisplay = DateToPublishDisplay
            };

            return blog;
        }
    }
}
