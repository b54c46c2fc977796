namespace DataAccess.Models
{
    /// <summary>
    /// One publication issue. MustSubscribe, FileName, LocalFilePath and IsBankNotebook are set by
    /// the app, not by the server.
    /// </summary>
    public class CustomerMobileProductPdfDto
    {
        public string IssueName { get; set; }
        public string IssueNameWithoutDate { get; set; }
        public string IssueDate { get; set; }
        public string IssueCoverUrl { get; set; }
        public string MobileLink { get; set; }
        public string BettyLink { get; set; }
        public string WebLink { get; set; }
        public bool MustSubscribe { get; set; }
        public string FileName { get; set; }
        public string LocalFilePath { get; set; }
        public bool IsBankNotebook { get; set; }
    }
}
