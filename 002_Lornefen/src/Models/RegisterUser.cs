/*
 * Plain form holder with no change notification. CanSubmit is recomputed on each read and needs
 * first name, last name, email and password to hold non-whitespace text.
 */
namespace Lornefen.Models
{
    /// <summary>
    /// The sign-up form's fields; Company may stay empty.
    /// </summary>
    public class RegisterUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Company { get; set; }

        public bool CanSubmit => !string.IsNullOrWhiteSpace(FirstName) && !string.IsNullOrWhiteSpace(LastName)
            && !string.IsNullOrWhiteSpace(Email) && !string.IsNullOrWhiteSpace(Password);
    }
}
