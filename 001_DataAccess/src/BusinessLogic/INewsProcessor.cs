/*
 * Declares news feed paging, single-item lookup by id, and search.
 */
using System.Threading.Tasks;
using DataAccess.Models;

namespace DataAccess.BusinessLogic
{
    public interface INewsProcessor
    {
        Task<NewsFeedResponse> GetFeed(int skip, int take);
        Task<Blog> GetNewsItem(int id);
        /// <summary>
        /// Here the search text comes after skip and take, unlike the event and dealer searches.
        /// </summary>
        Task<NewsFeedResponse> SearchNews(int skip, int take, string search);
    }
}
