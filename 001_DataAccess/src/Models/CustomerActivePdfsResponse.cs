using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// The publication issues the customer's subscriptions grant.
    /// </summary>
    public class CustomerActivePdfsResponse
    {
        public List<CustomerMobileProductPdfDto> CurrentIssues { get; set; }
        public List<CustomerMobileProductPdfDto> SingleIssues { get; set; }
    }
}
