/*
 * Login request extending BaseRequest with a username, a password and an optional customer id.
 */
namespace DataAccess.Models
{
    public class UserLoginRequest : BaseRequest
    {
        public long? CustId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
