namespace DataAccess.Models.News
{
    /// <summary>
    /// Base of the news DTOs: the record id.
    /// </summary>
    public class DtoBase
    {
        public int Id { get; set; }
    }
}
