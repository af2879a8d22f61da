/*
 * Async counting semaphore. WaitAsync takes a free slot at once or queues a TaskCompletionSource.
 * Release hands its slot to the oldest waiter or, if none is waiting, adds it back to the count.
 * The queue also serves as the lock that guards the count.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RaldaNix.MyDealer.Core.Helpers
{
    /// <summary>
    /// Counting semaphore whose waiters are tasks, released in the order they waited.
    /// </summary>
    public class AsyncSemaphore
    {
        private static readonly Task s_completed = Task.FromResult(true);
        private readonly Queue<TaskCompletionSource<bool>> m_waiters = new Queue<TaskCompletionSource<bool>>();
        private int m_currentCount;

        public AsyncSemaphore(int initialCount)
        {
            m_currentCount = initialCount;
        }

        public Task WaitAsync()
        {
            lock (m_waiters)
            {
                if (m_currentCount > 0)
                {
                    --m_currentCount;
                    return s_completed;
                }

                // RunContinuationsAsynchronously stops a waiter's continuation from running inline
                // on the thread that calls Release.
                var waiter = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                m_waiters.Enqueue(waiter);
                return waiter.Task;
            }
        }

        public void Release()
        {
            TaskCompletionSource<bool> toRelease = null;
            lock (m_waiters)
            {
                if (m_waiters.Count > 0)
                    toRelease = m_waiters.Dequeue();
                else
                    ++m_currentCount;
            }
            // The waiter is completed after the lock is released, so no continuation starts while
            // the lock is held.
            toRelease?.SetResult(true);
        }
    }
}
