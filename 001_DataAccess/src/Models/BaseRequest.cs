namespace DataAccess.Models
{
    /// <summary>
    /// Base of request bodies.
    /// </summary>
    public class BaseRequest
    {
    }
}
