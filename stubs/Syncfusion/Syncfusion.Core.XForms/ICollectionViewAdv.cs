// Stand-in for Syncfusion.Data.ICollectionViewAdv: the records a data grid shows.
using System.Collections.Generic;

namespace Syncfusion.Data
{
    public interface ICollectionViewAdv
    {
        IReadOnlyList<object> Records { get; }
    }
}
