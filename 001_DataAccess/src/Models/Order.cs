/*
 * Holds a single order with its buyer contact details, shipping and billing addresses flattened
 * into Ship and Bill fields rather than Address objects, money totals and untyped order items. The
 * class holds values only, and no member computes or checks anything.
 */
using System.Collections.Generic;

namespace DataAccess.Models
{
    public class Order
    {
        public string OrderDate { get; set; }
        public string OrderDateDisplay { get; set; }
        public string OrderItemDate { get; set; }
        public string BuyerIpAddress { get; set; }
        public string OrderNotes { get; set; }
        public string InternalNotes { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string ShipFullName { get; set; }
        public string ShipAddress1 { get; set; }
        public string ShipCity { get; set; }
        public string ShipZipCode { get; set; }
        /// <summary>
        /// Each side keeps state and country as an id plus name or abbreviation and ISO code
        /// copies, and nothing here keeps them in agreement.
        /// </summary>
        public long ShipStateId { get; set; }
        public string ShipStateAbbr { get; set; }
        public long ShipCountryId { get; set; }
        public string ShipCountryName { get; set; }
        public string ShipCountryIso { get; set; }
        public string BillFullName { get; set; }
        public string BillAddress1 { get; set; }
        public string BillCity { get; set; }
        public string BillZipCode { get; set; }
        public long BillStateId { get; set; }
        public string BillStateAbbr { get; set; }
        public long BillCountryId { get; set; }
        public string BillCountryName { get; set; }
        public string BillCountryIso { get; set; }
        public bool IsFinalized { get; set; }
        /// <summary>
        /// Shipping, OrderTotal, OrderSubTotal and OrderTax are whole-number longs set
        /// independently. Nothing here checks that the total equals subtotal plus tax plus
        /// shipping.
        /// </summary>
        public long Shipping { get; set; }
        public long OrderTotal { get; set; }
        public long OrderSubTotal { get; set; }
        public long OrderTax { get; set; }
        public string CheckNumber { get; set; }
        /// <summary>
        /// Items are typed as object, so their shape is not fixed here.
        /// </summary>
        public List<object> OrderItems { get; set; }
        public bool HideFromSingleIssueReport { get; set; }
        public long Id { get; set; }
        public bool Active { get; set; }
        public string LastMod { get; set; }
        public string LastModBy { get; set; }
    }
}
