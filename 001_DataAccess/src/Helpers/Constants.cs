using SQLite;
using System;
using System.IO;

namespace DataAccess.Helpers
{
    /// <summary>
    /// Local database settings and the names of the price-trend icons.
    /// </summary>
    public static class Constants
    {
        public const string DatabaseFilename = "LornefenSQLite.db3";

        /// <summary>
        /// SharedCache lets connections in one process share a cache.
        /// </summary>
        public const SQLiteOpenFlags Flags =
            // open the database in read/write mode
            SQLiteOpenFlags.ReadWrite |
            // create the database if it doesn't exist
            SQLiteOpenFlags.Create |
            // enable multi-threaded database access
            SQLiteOpenFlags.SharedCache;

        /// <summary>
        /// Worked out on each read, under the app's local data folder.
        /// </summary>
        public static string DatabasePath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DatabaseFilename);


        public static string UpArrowIcon = "UpGreen.png";
        public static string DownArrowIcon = "redDown.png";
        public static string FlatArrowIcon = "flatArrow.png";
    }
}
