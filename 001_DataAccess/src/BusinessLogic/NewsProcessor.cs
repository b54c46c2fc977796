/*
 * Loads news through the injected IApiService in two shapes. The feed and search calls read a
 * search response of NewsItem hits and rebuild a NewsFeedResponse, while GetNewsItem reads a
 * NewsResponse of NewsDto and converts its first entry. Both feed paths keep hit order in Blogs,
 * take Total from the search count found, and replace a missing ResponseTime with the local time
 * at mapping.
 */
using DataAccess.ApiAccess;
using DataAccess.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DataAccess.BusinessLogic
{
    public class NewsProcessor : INewsProcessor
    {
        private IApiService apiService;
        public NewsProcessor(IApiService service)
        {
            apiService = service;
        }

        public async Task<NewsFeedResponse> GetFeed(int skip, int take)
        {
            var searchResult = await apiService.Get<TypeSenseSearchResponse<NewsItem>>(string.Format("TypeSenseNewsSearchRequest?skip={0}&take={1}", skip, take), true);
            return new NewsFeedResponse()
            {
                Total = searchResult.found,
                Blogs = searchResult.hits.Select(h => h.document.ToBlog()).ToList(),
                CachedResponse = searchResult.CachedResponse,
                OpCode = searchResult.OpCode,
                ResponseTime = searchResult.ResponseTime ?? DateTime.Now
            };
        }

        public async Task<Blog> GetNewsItem(int id)
        {
            // This uses a different request and model from the feed, so conversion goes through
            // NewsDto.ToBlog, which needs Customer and NewsContents to be set.
            var n = await apiService.Get<Models.News.NewsResponse>(string.Format("GetNewsRequest?Id={0}&take=1", id), true);
            // Gives null when the list is empty; throws if the response is null.
            return n.News.FirstOrDefault()?.ToBlog();
        }

        public async Task<NewsFeedResponse> SearchNews(int skip, int take, string search)
        {
            // search is escaped so that spaces and & stay inside Keywords, and a null search
            // throws from EscapeDataString before any call is made.
            var searchResult = await apiService.Get<TypeSenseSearchResponse<NewsItem>>
                (string.Format("TypeSenseNewsSearchRequest?skip={0}&take={1}&Keywords={2}", skip, take, Uri.EscapeDataString(search)), true);
            return new NewsFeedResponse()
            {
                Total = searchResult.found,
                Blogs = searchResult.hits.Select(h => h.document.ToBlog()).ToList(),
                CachedResponse = searchResult.CachedResponse,
                OpCode = searchResult.OpCode,
                ResponseTime = searchResult.ResponseTime ?? DateTime.Now
            };
        }
    }
}
