namespace DataAccess.Models
{
    /// <summary>
    /// One group of a catalog as the API sends it; the app maps it to Lornefen.Models.GroupItem.
    /// </summary>
    public class GroupItem
    {
        public int Id { get; set; }
        public string GroupName { get; set; }
        public string DisplayName { get; set; }
        public string ImageUrl { get; set; }
    }
}
