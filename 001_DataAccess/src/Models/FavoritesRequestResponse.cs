namespace DataAccess.Models
{
    /// <summary>
    /// Reply of the older PricingToolFavoritesRequest call.
    /// </summary>
    public class FavoritesRequestResponse : BaseResponse
    {
    }
}
