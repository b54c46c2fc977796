using System;
using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// News post as the app shows it. The app also builds sponsor rows from it (IsSponsor,
    /// SponsorWebUrl, SponsorText).
    /// </summary>
    public class Blog
    {
        public int Id { get; set; }
        public Author Author { get; set; }
        public string Permalink { get; set; }
        public string PostTitle { get; set; }
        public string PostSummary { get; set; }
        public string PostContent { get; set; }
        public DateTime PostDate { get; set; }
        public string PostDateDisplay => PostDate.ToString("MMM d, yyyy");
        public string PostDateToPublishDisplay { get; set; }
        public string PostMainImageUrl { get; set; }
        public string FeaturedYouTubeId { get; set; }
        public List<object> CatalogEntries { get; set; }
        public List<NewsCategory> XCategories { get; set; }
        public int NumberOfComments { get; set; }
        public bool IsSponsor { get; set; }
        public bool IsNotSponsor => !IsSponsor;
        public string SponsorWebUrl { get; set; }
        public string SponsorText { get; set; }
    }

    /// <summary>
    /// One category of a post, as its chip shows it.
    /// </summary>
    public class NewsCategory
    {
        public string CategoryName { get; set; }
    }
}
