/*
 * Dealer as the app displays it, either from the directory reply or mapped from a search document
 * by DealerItem.ToDealer.
 */
using System;

namespace DataAccess.Models
{
    /// <summary>
    /// Dealer directory entry. The app also builds sponsor rows from it (IsSponsor, SponsorWebUrl,
    /// SponsorText).
    /// </summary>
    public class Dealer
    {
        public long Id { get; set; }
        public string Company { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// Held as a Uri, unlike DealerItem's string; ToDealer leaves it null when the search
        /// document has no avatar.
        /// </summary>
        public Uri AvatarUrl { get; set; }
        public string CompanyDescription { get; set; }
        public string DisplayAddress { get; set; }
        public string DisplayAddressShort { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public string WebsiteUrl { get; set; }
        public string Facebook { get; set; }
        public string Instagram { get; set; }
        public string Twitter { get; set; }
        public bool IsFeaturedDealer { get; set; }
        /// <summary>
        /// DealerItem.ToDealer leaves IsSponsor false and both sponsor strings null; only the app
        /// fills them on the sponsor rows it builds.
        /// </summary>
        public bool IsSponsor { get; set; }
        public string SponsorWebUrl { get; set; }
        public string SponsorText { get; set; }
    }
}
