/*
 * Request body carrying only the email address for a password reset.
 */
namespace DataAccess.Models
{
    public class ResetPasswordRequest
    {
        public string EmailAddress { get; set; }
    }
}
