/*
 * Holds account address records. Address refers to its Country and State both as nested objects
 * and as CountryId and StateId, along with CountryName and StateAbbr copies. The classes only hold
 * values, so nothing keeps the ids, names and nested objects in agreement, and dates are strings
 * paired with separate Display strings.
 */
namespace DataAccess.Models
{
    public class Address
    {
        public long CountryId { get; set; }
        public long StateId { get; set; }
        public string Label { get; set; }
        public string FullName { get; set; }
        public string CompanyName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string ProvinceRegion { get; set; }
        /// <summary>
        /// IsPrimaryBilling and IsPrimaryShipping are independent, so one address may have both.
        /// Nothing here stops several addresses of one customer from being marked primary.
        /// </summary>
        public bool IsPrimaryBilling { get; set; }
        public bool IsPrimaryShipping { get; set; }
        public bool IsTemporary { get; set; }
        public bool IsDealerDirectory { get; set; }
        public bool IsCdnx { get; set; }
        public string StartDt { get; set; }
        public string StartDtDisplay { get; set; }
        public string EndDt { get; set; }
        public string EndDtDisplay { get; set; }
        public Country Country { get; set; }
        public string CountryName { get; set; }
        public State State { get; set; }
        public string StateAbbr { get; set; }
        public long CustomerId { get; set; }
        public bool IsUspsValid { get; set; }
        /// <summary>
        /// Id, Active, LastMod and LastModBy recur on Country, State and many other models in these
        /// files.
        /// </summary>
        public long Id { get; set; }
        public bool Active { get; set; }
        public string LastMod { get; set; }
        public string LastModBy { get; set; }
    }

    public class Country
    {
        public string CountryName { get; set; }
        public long SortOrder { get; set; }
        public string CountryCode { get; set; }
        public long Id { get; set; }
        public bool Active { get; set; }
        public string LastMod { get; set; }
        public string LastModBy { get; set; }
    }

    public class State
    {
        public string StateName { get; set; }
        public string Abbr { get; set; }
        public long SortOrder { get; set; }
        /// <summary>
        /// IsTaxable, IsTaxed and UseTaxApi are independent flags, and no rule here relates them.
        /// </summary>
        public bool IsTaxable { get; set; }
        public bool IsTaxed { get; set; }
        public bool UseTaxApi { get; set; }
        public long TaxRate { get; set; }
        public long Id { get; set; }
        public bool Active { get; set; }
        public string LastMod { get; set; }
        public string LastModBy { get; set; }
    }
}
