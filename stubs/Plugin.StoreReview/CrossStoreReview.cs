// Stand-in for Plugin.StoreReview (not served): the store's review prompt is printed, nothing is shown.
using System;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        Task RequestReview(bool testMode);
    }

    public static class CrossStoreReview
    {
        public static IStoreReview Current { get; } = new ConsoleStoreReview();

        class ConsoleStoreReview : IStoreReview
        {
            public Task RequestReview(bool testMode)
            {
                Console.WriteLine($"StoreReview.RequestReview (testMode {testMode})");
                return Task.CompletedTask;
            }
        }
    }
}
