/*
 * Checks LocalDatabase against a real SQLite file. OpenAsync waits for the database's background
 * setup, then each test saves, queries and deletes search history or recently viewed rows for
 * given customers. Search history updates a stored item in place and lists a customer's items
 * oldest first. Recently viewed keeps each new save as its own row, keyed by LocalId, and lists
 * them newest first.
 */
using DataAccess.ApiAccess;
using DataAccess.Models;
using Xunit;

namespace Lornefen.Tests
{
    /// <summary>
    /// The local store behind the search history and recently viewed lists (job S2), on a real
    /// SQLite file in the test data folder.
    /// </summary>
    public class LocalDatabaseTests
    {
        /// <summary>
        /// The database sets itself up in the background, so this polls IsInitialized every 10 ms,
        /// up to 500 times (about 5 s), and fails the test if it never turns true.
        /// </summary>
        static async Task<LocalDatabase> OpenAsync()
        {
            var db = new LocalDatabase();
            for (int i = 0; i < 500 && !db.IsInitialized; i++)
                await Task.Delay(10);
            Assert.True(db.IsInitialized);
            return db;
        }

        [Fact]
        public async Task SearchHistory_InsertsNewUpdatesStoredListsPerCustomerOldestFirstAndDeletes()
        {
            var db = await OpenAsync();
            var now = DateTimeOffset.UtcNow;
            var newer = new SearchHistoryItem { EntryId = 11, CustId = 501, SearchKeyword = "cent", SearchedAt = now };
            var older = new SearchHistoryItem { EntryId = 12, CustId = 501, SearchKeyword = "dime", SearchedAt = now.AddDays(-1) };
            var other = new SearchHistoryItem { EntryId = 11, CustId = 502, SearchKeyword = "cent", SearchedAt = now };

            // A first save inserts one row and gives the item a non-zero Id.
            Assert.Equal(1, await db.SaveItemAsync(newer));
            await db.SaveItemAsync(older);
            await db.SaveItemAsync(other);
            Assert.NotEqual(0, newer.Id);

            // A stored item (Id set) is updated in place, not added again.
            newer.SearchKeyword = "cents";
            await db.SaveItemAsync(newer);

            // Customer 501's items come back oldest first: 12 was searched a day earlier, so it
            // comes before 11. Customer 502's item with the same EntryId is left out.
            var mine = await db.GetItemsForCustId(501);
            Assert.Equal(new long[] { 12, 11 }, mine.Select(i => i.EntryId));
            Assert.Equal("cents", mine[1].SearchKeyword);
            // GetItems filters by entry and customer, and the update left a single row with
            // newer's Id.
            Assert.Equal(newer.Id, Assert.Single(await db.GetItems(11, 501)).Id);

            // Deleting removes only that row; customer 502's item stays.
            await db.DeleteItemAsync(older);
            Assert.Equal(new long[] { 11 }, (await db.GetItemsForCustId(501)).Select(i => i.EntryId));
            Assert.Single(await db.GetItemsForCustId(502));
        }

        [Fact]
        public async Task RecentlyViewed_KeepsEveryViewListsNewestFirstAndUpdatesByLocalId()
        {
            var db = await OpenAsync();
            var now = DateTimeOffset.UtcNow;
            var first = new RecentViwedItem { Id = 21, CustId = 601, Title = "old", ViewedAt = now.AddHours(-2) };
            var again = new RecentViwedItem { Id = 21, CustId = 601, Title = "again", ViewedAt = now };
            var second = new RecentViwedItem { Id = 22, CustId = 601, Title = "mid", ViewedAt = now.AddHours(-1) };

            await db.SaveItemAsync(first);
            await db.SaveItemAsync(again);
            await db.SaveItemAsync(second);

            // The server Id may repeat; rows are keyed by LocalId.
            Assert.Equal(new[] { "again", "mid", "old" }, (await db.GetRecentViewedItemsForCustId(601)).Select(i => i.Title));
            // Both rows for server Id 21 are returned.
            Assert.Equal(2, (await db.GetRecentViewItems(21, 601)).Count);

            first.Title = "first";
            // first is already stored, so this save updates its row without adding one. Once again
            // is deleted, the list is mid (1 h ago) then first (2 h ago).
            await db.SaveItemAsync(first);
            await db.DeleteItemAsync(again);
            Assert.Equal(new[] { "mid", "first" }, (await db.GetRecentViewedItemsForCustId(601)).Select(i => i.Title));
            Assert.Empty(await db.GetRecentViewedItemsForCustId(602));
        }
    }
}
