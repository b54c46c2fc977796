namespace DataAccess.Models
{
    /// <summary>
    /// Writer of a news post.
    /// </summary>
    public class Author
    {
        public string FirstName { get; set; }
        public string Company { get; set; }
    }
}
