using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// Entries found for a photo of a coin or note.
    /// </summary>
    public class ImageSearchResultsResponse : BaseResponse
    {
        public List<ImageSearchResults> Data { get; set; }
    }
}
