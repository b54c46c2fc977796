namespace DataAccess.Models
{
    /// <summary>
    /// Body of the older PricingToolFavoritesRequest call.
    /// </summary>
    public class AddFavoritesRequest
    {
    }
}
