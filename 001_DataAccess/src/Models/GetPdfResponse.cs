namespace DataAccess.Models
{
    /// <summary>
    /// One publication's PDF; the JSON carries the bytes as base64.
    /// </summary>
    public class GetPdfResponse
    {
        public byte[] Pdf { get; set; }
    }
}
