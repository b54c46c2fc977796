namespace DataAccess.Models
{
    /// <summary>
    /// Ads for one screen; the same WebAdRequest reply as the sponsors list.
    /// </summary>
    public class RootAdsResponse : SponsorsResponseDto
    {
    }
}
