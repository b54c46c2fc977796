/*
 * Request body naming the customer whose registration verification email is to be sent.
 */
namespace DataAccess.Models
{
    public class SendRegistrationVerificationEmailRequest
    {
        public long CustomerId { get; set; }
    }
}
