/*
 * Search-index form of a news post; ToBlog turns it into the Blog display model by renaming
 * fields, nesting author name and company in an Author, and splitting Categories into one
 * NewsCategory per chip.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Models
{
    /// <summary>
    /// News document as stored in the search index; ToBlog maps it to the display model.
    /// </summary>
    public class NewsItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Copied to Blog.PostDate, whose PostDateDisplay shows it as abbreviated month, day and
        /// year.
        /// </summary>
        public DateTime DatePosted { get; set; }
        public string Permalink { get; set; }
        public string FeaturedImageUrl { get; set; }
        public string FeaturedYouTubeId { get; set; }
        public string AuthorName { get; set; }
        public string Company { get; set; }
        /// <summary>
        /// Comma-separated, e.g. "Coins,Auctions".
        /// </summary>
        public string Categories { get; set; }
        public int NumberOfComments { get; set; }

        public Blog ToBlog()
        {
            // Example: Categories " Coins, ,Auctions" gives two chips, Coins and Auctions, because
            // each part is trimmed and blank parts are dropped; null gives an empty list. Blog
            // fields not set here keep their defaults, such as IsSponsor false.
            return new Blog
            {
                Id = Id,
                Author = new Author { FirstName = AuthorName, Company = Company },
                Permalink = Permalink,
                PostTitle = Title,
                PostSummary = Summary,
                PostContent = Content,
                PostDate = DatePosted,
                PostMainImageUrl = FeaturedImageUrl,
                FeaturedYouTubeId = FeaturedYouTubeId,
                XCategories = (Categories ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                    .Select(c => new NewsCategory { CategoryName = c }).ToList(),
                NumberOfComments = NumberOfComments
            };
        }
    }
}
