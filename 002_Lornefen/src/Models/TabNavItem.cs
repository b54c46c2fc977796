namespace Lornefen.Models
{
    /// <summary>
    /// One breadcrumb chip at the top of a page; Id is the catalog, group or series id.
    /// </summary>
    public class TabNavItem
    {
        public NavItemType Type { get; set; }
        public string Name { get; set; }
        public long Id { get; set; }
    }
}
