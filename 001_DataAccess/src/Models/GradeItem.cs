namespace DataAccess.Models
{
    /// <summary>
    /// One price-grid cell: the shown value and its trend icon.
    /// </summary>
    public class GradeItem
    {
        public string Value { get; set; }
        public string Icon { get; set; }
    }
}
