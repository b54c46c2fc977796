/*
 * SubscriptionStatuses wraps the list of a customer's subscriptions, and SubscriptionStatus
 * describes one product subscription with dates as DateTime values plus preformatted Display
 * strings. Neither class computes anything, so counts such as IssuesRemaining and TotalIssues are
 * taken as given.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DataAccess.Models
{
    public class SubscriptionStatuses
    {
        /// <summary>
        /// Json.NET reads and writes this list under the key SubscriptionStatuses, so renaming the
        /// C# property does not change the JSON.
        /// </summary>
        [JsonProperty("SubscriptionStatuses")]
        public List<SubscriptionStatus> Subscriptions { get; set; }
    }

    public class SubscriptionStatus
    {
        public bool AllowRetail { get; set; }
        public bool AllowWholesale { get; set; }
        public int Id { get; set; }
        public int ProductCategoryId { get; set; }
        public string ProductCateoryName { get; set; }
        public string ProductCateorySubtitle { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductSubtitle { get; set; }
        public bool IsSingleIssue { get; set; }
        public bool IsOnline { get; set; }
        public bool IsPrint { get; set; }
        public bool IsRecurring { get; set; }
        public int IssuesRemaining { get; set; }
        public int TotalIssues { get; set; }
        /// <summary>
        /// DateTime is non-nullable, so an absent date leaves DateTime.MinValue, and a JSON null
        /// makes Json.NET throw.
        /// </summary>
        public DateTime SubscriptionStartDate { get; set; }
        public string SubscriptionStartDateDisplay { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string ExpirationDateDisplay { get; set; }
        public DateTime NextBillingDate { get; set; }
        public string NextBillingDateDisplay { get; set; }
        public string ShipMethod { get; set; }
        public int ActiveDaysRemaining { get; set; }
        public string AllowedCatalogsRetail { get; set; }
        public string AllowedCatalogsWholesale { get; set; }
    }
}
