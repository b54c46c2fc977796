/*
 * Request pairing a user id with the Datum record holding that user's new details.
 */
namespace DataAccess.Models
{
    public class UpdateUserRequest
    {
        public long Id { get; set; }
        public Datum Customer { get; set; }
    }
}
