namespace DataAccess.Models
{
    /// <summary>
    /// Login reply; a CustId of 0 means the credentials were rejected.
    /// </summary>
    public class LoginResponse
    {
        public long CustId { get; set; }
        public bool IsBetaTester { get; set; }
    }
}
