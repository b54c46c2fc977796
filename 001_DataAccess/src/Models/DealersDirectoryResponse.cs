namespace DataAccess.Models
{
    /// <summary>
    /// A page of dealers, from the directory or mapped from search hits.
    /// </summary>
    public class DealersDirectoryResponse : BaseResponse
    {
        public Dealer[] Data { get; set; }
    }
}
