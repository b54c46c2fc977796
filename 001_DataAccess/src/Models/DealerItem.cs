/*
 * Search-index form of a dealer, turned into the Dealer display model by ToDealer, which copies
 * each of its fields one to one except AvatarUrl, which it parses from a string into a Uri.
 */
using System;

namespace DataAccess.Models
{
    /// <summary>
    /// Dealer document as stored in the search index; ToDealer maps it to the display model.
    /// </summary>
    public class DealerItem
    {
        public long Id { get; set; }
        public string Company { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// A plain string here; ToDealer parses it, so a value that is not empty but is not an
        /// absolute URI, whitespace included, makes new Uri throw UriFormatException.
        /// </summary>
        public string AvatarUrl { get; set; }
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
        /// An empty AvatarUrl gives a null Uri.
        /// </summary>
        public Dealer ToDealer()
        {
            // Builds a fresh Dealer on every call, so edits to the result never reach this
            // document; the Dealer's sponsor fields stay at their defaults.
            return new Dealer
            {
                Id = Id,
                Company = Company,
                DisplayName = DisplayName,
                AvatarUrl = string.IsNullOrEmpty(AvatarUrl) ? null : new Uri(AvatarUrl),
                CompanyDescription = CompanyDescription,
                DisplayAddress = DisplayAddress,
                DisplayAddressShort = DisplayAddressShort,
                PhoneNumber = PhoneNumber,
                EmailAddress = EmailAddress,
                WebsiteUrl = WebsiteUrl,
                Facebook = Facebook,
                Instagram = Instagram,
                Twitter = Twitter,
                IsFeaturedDealer = IsFeaturedDealer
            };
        }
    }
}
