namespace DataAccess.Models
{
    /// <summary>
    /// Body that changes a customer's password; CurrentPassword must match the stored one.
    /// </summary>
    public class ChangePasswordRequest
    {
        public string CurrentPassword { get; set; }
        public long CustomerId { get; set; }
        public string Password { get; set; }
    }
}
