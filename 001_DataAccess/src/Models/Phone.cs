/*
 * Holds one phone number of a customer, linked by CustomerId, with Extension kept apart from
 * PhoneNumber. IsPrimary is not checked against the customer's other phones.
 */
namespace DataAccess.Models
{
    public class Phone
    {
        public long Id { get; set; }
        public string PhoneNumber { get; set; }
        public string Extension { get; set; }
        public string Label { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsDealerDirectory { get; set; }
        public bool Active { get; set; }
        public string LastMod { get; set; }
        public string LastModBy { get; set; }
        public long CustomerId { get; set; }
    }
}
