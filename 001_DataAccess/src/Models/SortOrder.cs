/*
 * Enumerates ascending, descending and no sorting.
 */
namespace DataAccess.Models
{
    public enum SortOrder
    {
        Ascending = 1,
        Descending = 2,
        /// <summary>
        /// None is 0, so a default or unset SortOrder value reads as None.
        /// </summary>
        None = 0
    }
}
