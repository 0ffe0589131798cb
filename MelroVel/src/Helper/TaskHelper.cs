using System;
using System.Threading;
using System.Threading.Tasks;

namespace MelroVel.Helper
{
    /// <summary>
    /// Extension methods that add a wait limit; on timeout the original task keeps running and is
    /// not cancelled.
    /// </summary>
    public static class TaskHelper
    {
        /* Adds waiting timeout to existing Task 
         * Usage: 
         *      sampleTask.TimeoutAfter(TimeSpan.SampleTimeout)
         * 
         * Source :https://devblogs.microsoft.com/pfxteam/crafting-a-task-timeoutafter-method/
         * 
         */
        public static async Task TimeoutAfter(this Task task, TimeSpan timeout)
        {
            // The source cancels the pending Delay once the task wins, so no timer stays live for
            // the full timeout.
            using (var timeoutCancellationTokenSource = new CancellationTokenSource())
            {
                var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
                // Reference comparison tells which of the two tasks finished first.
                if (completedTask == task)
                {
                    timeoutCancellationTokenSource.Cancel();
                    // Awaiting the finished task rethrows its exception, as the generic version
                    // does.
                    await task;
                    return;
                }
                // Reached when the delay wins; the source is disposed as the using block unwinds.
                throw new TimeoutException("The operation has timed out.");
            }
        }

        /* Adds waiting timeout to existing Task (works also for Task with result)
         * Usage: 
         *      sampleTask.TimeoutAfter(TimeSpan.SampleTimeout)
         * 
         * Source :https://devblogs.microsoft.com/pfxteam/crafting-a-task-timeoutafter-method/
         * 
         */
        public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout)
        {
            using (var timeoutCancellationTokenSource = new CancellationTokenSource())
            {
                var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
                if (completedTask == task)
                {
                    timeoutCancellationTokenSource.Cancel();
                    // Awaiting the finished task surfaces its result or rethrows its exception.
                    return await task;
                }
                throw new TimeoutException("The operation has timed out.");
            }
        }
    }
}
