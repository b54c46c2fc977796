/*
 * Holds one customer or dealer account as a flat set of properties, plus lists of related records
 * (addresses, phones, emails, logs and orders) and a SubscriptionStatuses wrapper. Only FullName
 * is computed and everything else is stored as set. Duplicated values, such as SourceId,
 * SourceName and Source, or the retail and wholesale fields here and on each SubscriptionStatus,
 * are therefore not kept in agreement by this class.
 */
using System;
using System.Collections.Generic;

namespace DataAccess.Models
{
    public class Datum
    {
        public long Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Built from the current FirstName and LastName with a space between them. A null part
        /// counts as empty, so FirstName "Ann" with LastName null gives "Ann ". The property has no
        /// setter.
        /// </summary>
        public string FullName { get { return FirstName + ' ' + LastName; } }
        public string MiddleInitial { get; set; }
        public string Company { get; set; }
        public string Nickname { get; set; }
        public string DisplayName { get; set; }
        public string CustomerNotes { get; set; }
        public string AvatarUrl { get; set; }
        public string AuthorImageUrl { get; set; }
        public string AuthorBio { get; set; }
        public string LastLoginDateDisplay { get; set; }
        /// <summary>
        /// Unlike the other Display members, this one is a DateTimeOffset, not a string.
        /// </summary>
        public DateTimeOffset RegistrationDateDisplay { get; set; }
        public string DateLastPurchaseDisplay { get; set; }
        public string LastLoginDate { get; set; }
        public string RegistrationDate { get; set; }
        public string DateLastPurchase { get; set; }
        public long LoginCount { get; set; }
        public bool IsSuspended { get; set; }
        public bool IsActiveSubscriber { get; set; }
        public bool HasAvatar { get; set; }
        public bool IsFeaturedDealer { get; set; }
        public bool IsCdnxDirty { get; set; }
        public bool IsVerified { get; set; }
        public bool IsCdnxAdmin { get; set; }
        public bool ShowAvatarImage { get; set; }
        public bool ShowAuthorImage { get; set; }
        public bool ShowAuthorAsCompany { get; set; }
        public bool Active { get; set; }
        public string LastMod { get; set; }
        public long SourceId { get; set; }
        public string SourceName { get; set; }
        public bool IsActiveCdnx { get; set; }
        public string WebsiteUrl { get; set; }
        public string Permalink { get; set; }
        public string CompanyDescription { get; set; }
        public string IndustryAffiliations { get; set; }
        public string Facebook { get; set; }
        public string Twitter { get; set; }
        public string EbayId { get; set; }
        public string Instagram { get; set; }
        /// <summary>
        /// No list has an initializer, so each stays null until assigned, and callers must check
        /// before enumerating.
        /// </summary>
        public List<Address> Addresses { get; set; }
        public List<Phone> Phones { get; set; }
        public List<CustomerEmail> Emails { get; set; }
        /// <summary>
        /// The element type is object, so items have no fixed shape and must be cast or inspected;
        /// the same holds for FeedBack, Categories and Roles.
        /// </summary>
        public List<object> CreditCards { get; set; }
        public List<CustomerLog> CustomerLogs { get; set; }
        public List<object> FeedBack { get; set; }
        public Source Source { get; set; }
        public string CdnxId { get; set; }
        public string ActiveSubscriptions { get; set; }
        public bool IsDealer { get; set; }
        public bool IsAdvertiser { get; set; }
        public bool IsFirstClass { get; set; }
        public List<Order> Orders { get; set; }
        public List<object> Categories { get; set; }
        public List<object> Roles { get; set; }
        public SubscriptionStatuses SubscriptionStatuses { get; set; }
        /// <summary>
        /// AllowedPricingCalls and ConsumedPricingCalls are separate counters. Nothing here
        /// computes what remains or stops the consumed count from exceeding the allowed one.
        /// </summary>
        public int AllowedPricingCalls { get; set; }
        public int ConsumedPricingCalls { get; set; }
        public bool ShowAccessPopup { get; set; }
        public bool FreeTier { get; set; }
        public string AllowedCatalogsRetail { get; set; }
        public string AllowedCatalogsWholesale { get; set; }
        public bool AllowRetail { get; set; }
        public bool AllowWholesale { get; set; }

    }
}
