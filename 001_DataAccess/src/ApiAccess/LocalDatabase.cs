/*
 * Keeps search history and recently viewed items in a local SQLite file through one lazily opened,
 * shared async connection. Constructing an instance starts table creation without waiting for it.
 * A static flag records when creation is done; until then every read returns an empty list, and
 * every save or delete returns 0 without touching the database. When creation finishes,
 * DatabaseInitialized is raised and IsInitialized is set.
 */
using DataAccess.Helpers;
using DataAccess.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;

namespace DataAccess.ApiAccess
{
    public class LocalDatabase
    {
        /// <summary>
        /// Lazy delays opening until first use and gives all instances one connection. The flags
        /// open the file read-write, create it if absent and use shared cache.
        /// </summary>
        private static readonly Lazy<SQLiteAsyncConnection> lazyInitializer = new Lazy<SQLiteAsyncConnection>(() =>
        {
            return new SQLiteAsyncConnection(Constants.DatabasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache, true);
        });


        private static SQLiteAsyncConnection Database => lazyInitializer.Value;
        /// <summary>
        /// Static, so once any instance finishes setup, every instance treats the tables as ready;
        /// IsInitialized, by contrast, is per instance.
        /// </summary>
        private static bool initialized = false;
        
        public bool IsInitialized { get; set; }

        public event EventHandler<EventArgs> DatabaseInitialized;

        public LocalDatabase()
        {
            // Setup is not awaited. Its onException callback rethrows the error, and its
            // completion callback raises the event first and then sets IsInitialized.
            InitializeAsync().SafeFireAndForget(false, onException: (ex) => { throw ex; }, () => 
            {
                DatabaseInitialized?.Invoke(this, EventArgs.Empty);
                IsInitialized = true;
                return;
            });

        }

        async Task InitializeAsync()
        {
            if (!initialized)
            {
                await Database.CreateTablesAsync(CreateFlags.AutoIncPK, typeof(SearchHistoryItem), typeof(RecentViwedItem)).ConfigureAwait(false);
                initialized = true;
            }
        }
        public async Task<List<SearchHistoryItem>> GetItemsAsync()
        {
            if (!initialized)
                return new List<SearchHistoryItem>();

            return await Database.Table<SearchHistoryItem>().ToListAsync();
        }

        public async Task<List<SearchHistoryItem>> GetItemsForCustId(long custId)
        {
            if (!initialized)
                return new List<SearchHistoryItem>();

            // The ? placeholder binds custId as a parameter instead of splicing it into the SQL
            // text. Rows come oldest search first.
            return await Database.QueryAsync<SearchHistoryItem>("SELECT * FROM [SearchHistoryItem] WHERE [CustId] = ? ORDER BY [SearchedAt] ASC", custId);
        }

        public async Task<List<RecentViwedItem>> GetRecentViewedItemsForCustId(long custId)
        {
            if (!initialized)
                return new List<RecentViwedItem>();

            // Newest view first.
            return await Database.QueryAsync<RecentViwedItem>("SELECT * FROM [RecentViwedItem] WHERE [CustId] = ? ORDER BY [ViewedAt] DESC", custId);
        }
        public async Task<List<SearchHistoryItem>> GetItems(long entryId, long custId)
        {
            if (!initialized)
                return new List<SearchHistoryItem>();

            return await Database.QueryAsync<SearchHistoryItem>("SELECT * FROM [SearchHistoryItem] WHERE [EntryId] = ? AND [CustId] = ?", entryId, custId);
        }

        public async Task<List<RecentViwedItem>> GetRecentViewItems(long entryId, long custId)
        {
            if (!initialized)
                return new List<RecentViwedItem>();

            // Matches entryId against the Id column, not LocalId.
            return await Database.QueryAsync<RecentViwedItem>("SELECT * FROM [RecentViwedItem] WHERE [Id] = ? AND [CustId] = ?", entryId, custId);
        }

        public async Task<int> SaveItemAsync(SearchHistoryItem item)
        {
            if (!initialized)
                return 0;

            // An Id of 0 means the row is not stored yet, so it is inserted and gets an
            // auto-incremented key; any other Id updates that row. The result is the number of
            // rows affected.
            if (item.Id != 0)
                return await Database.UpdateAsync(item);

            return await Database.InsertAsync(item);
        }

        public async Task<int> SaveItemAsync(RecentViwedItem item)
        {
            if (!initialized)
                return 0;

            // For this type the local key is LocalId, so the choice between insert and update
            // rests on LocalId rather than Id.
            if (item.LocalId != 0)
                return await Database.UpdateAsync(item);

            return await Database.InsertAsync(item);
        }

        public async Task<int> DeleteItemAsync(SearchHistoryItem item)
        {
            if (!initialized)
                return 0;

            return await Database.DeleteAsync(item);
        }

        public async Task<int> DeleteItemAsync(RecentViwedItem item)
        {
            if (!initialized)
                return 0;

            return await Database.DeleteAsync(item);
        }
    }
}
