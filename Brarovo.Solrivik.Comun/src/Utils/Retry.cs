/*
 * Runs an async operation until it succeeds or reaches maxAttemptCount, waiting between failures.
 * Each caught failure is collected, and when the last attempt fails they are thrown together as an
 * AggregateException. An exception assignable to avoidExceptionType is rethrown at once, with no
 * retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class Retry
    {
        public static async Task DoAsync(Func<Task> operation, TimeSpan retryInterval, int maxAttemptCount = 3, Type avoidExceptionType = null)
        {
            // Fractional seconds are truncated, so 1.5 s becomes a 1-second delay used for every
            // retry.
            await DoAsync(operation, new int[] { (int)retryInterval.TotalSeconds }, maxAttemptCount, avoidExceptionType);
        }

        public static async Task DoAsync(Func<Task> operation, int[] delayPerAttemptInSeconds, int maxAttemptCount = 3, Type avoidExceptionType = null)
        {
            var exceptions = new List<Exception>();
            var attempts = 0;

            while (true)
            {
                try
                {
                    attempts++;
                    await operation();
                    break;

                }
                catch (Exception e)
                {
                    if (avoidExceptionType != null && avoidExceptionType.IsAssignableFrom(e.GetType()))
                    {
                        throw e;
                    }

                    exceptions.Add(e);
                    if (attempts == maxAttemptCount)
                    {
                        throw new AggregateException(exceptions);
                    }
                    
                    await CreateRetryDelay(attempts, delayPerAttemptInSeconds);
                    
                }
            }
        }

        private static Task CreateRetryDelay(int failedAttempts, int[] delayPerAttemptInSeconds)
        {
            // The delay after failure n is entry n-1; past the array's end the last entry repeats.
            // Example: {1, 5} waits 1 s, then 5 s, then 5 s again.
            return Task.Delay(TimeSpan.FromSeconds(failedAttempts > delayPerAttemptInSeconds.Length ? delayPerAttemptInSeconds.Last() : delayPerAttemptInSeconds[failedAttempts - 1]));
        }
    }

}
