/*
 * Runs a task without the caller awaiting it. Exceptions go to onException when one is given and
 * otherwise escape the async void method, while onCompleted runs either way.
 */
using System;
using System.Threading.Tasks;

namespace DataAccess.Helpers
{
    public static class TaskExtensions
    {
        public static async void SafeFireAndForget(this Task task, bool returnToCallingContext, Action<Exception> onException = null, Action onCompleted = null)
        {
            try
            {
                await task.ConfigureAwait(returnToCallingContext);
            }
            catch (Exception ex) when (onException != null)
            {
                onException?.Invoke(ex);
            }
            finally
            {
                onCompleted?.Invoke();
            }
        }
    }
}
