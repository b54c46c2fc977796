namespace DataAccess.Models
{
    /// <summary>
    /// Body that registers a new customer.
    /// </summary>
    public class MobileRegisterCustomerRequest
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public string Company { get; set; }
    }
}
