using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// Generic list reply used for catalogs and groups.
    /// </summary>
    public class ArrayResponse<T> : BaseResponse
    {
        public List<T> Data { get; set; }
    }
}
