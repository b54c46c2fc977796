/*
 * Adds no members to Author; NewsDto uses it for Customer.
 */
namespace DataAccess.Models.News
{
    public class CustomerDto : Author
    {

    }
}
