/*
 * Result of a registration call: Data holds the returned user records, typed as UserDatum, and
 * ErrorText holds a message.
 */
using System.Collections.Generic;

namespace DataAccess.Models
{
    public class RegisterResponse
    {
        public IEnumerable<UserDatum> Data { get; set; }

        public string ErrorText { get; set; }
    }

    public class UserDatum
    {
        public long Id { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleInitial { get; set; }
    }
}
