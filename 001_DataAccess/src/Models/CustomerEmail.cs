/*
 * Holds one email address of a customer, tied back by CustomerId. The class only holds values, so
 * IsPrimary and the list flags are not checked against other emails.
 */
namespace DataAccess.Models
{
    public class CustomerEmail
    {
        public long Id { get; set; }
        public bool Active { get; set; }
        public string LastMod { get; set; }
        public string LastModBy { get; set; }
        public string EmailAddress { get; set; }
        public string Label { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsMailChimpUploaded { get; set; }
        public bool IsOnMailChimpList { get; set; }
        public bool IsDealerDirectory { get; set; }
        public long CustomerId { get; set; }
    }
}
