namespace DataAccess.Models
{
    /// <summary>
    /// A catalog entry found by photo; the fields of a series entry plus a breadcrumb.
    /// </summary>
    public class ImageSearchResults : SeriesResult
    {
        /// <summary>
        /// "Catalog ᐳ Series ᐳ Group", built as SearchResult.BreadCrumb does.
        /// </summary>
        public string BreadCrumb => new SearchResult { CatalogName = CatalogName, SeriesName = SeriesName, GroupName = GroupName }.BreadCrumb;
    }
}
