using System.Runtime.CompilerServices;
using Xunit;

// The app keeps static state (App, the SQLite connection, the HTTP client): run tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lornefen.Tests
{
    /// <summary>
    /// Before any test runs, points the local data folder (LocalApplicationData, which follows
    /// XDG_DATA_HOME) at a fresh temp folder, so the SQLite file and Preferences stay out of the
    /// user's own.
    /// </summary>
    static class TestSetup
    {
        public static string DataFolder { get; private set; }

        [ModuleInitializer]
        internal static void Init()
        {
            DataFolder = Directory.CreateTempSubdirectory("lornefen-tests-").FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
        }
    }
}
