/*
 * Declares dealer directory lookups; listing, sponsored listing, search and single-dealer details
 * all return DealersDirectoryResponse, while sponsors have their own type.
 */
using System.Threading.Tasks;
using DataAccess.Models;

namespace DataAccess.BusinessLogic
{
    public interface IDealersProcessor
    {
        Task<DealersDirectoryResponse> GetDealers(int skip, int take);
        Task<DealersDirectoryResponse> GetDealerDetails(long id);
        Task<DealersDirectoryResponse> GetSponsoredDealers(int skip, int take);
        Task<DealersDirectoryResponse> Search(string keywords, int skip, int take);
        Task<SponsorsResponseDto> GetSponsors();
    }
}
