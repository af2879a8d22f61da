/*
 * A mutual-exclusion lock that can be awaited, built on an AsyncSemaphore with a count of one.
 * LockAsync returns a Releaser, and disposing it releases the semaphore, so callers hold the lock
 * inside a using block around the awaited result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RaldaNix.MyDealer.Core.Helpers
{
    public class AsyncLock
    {
        private readonly AsyncSemaphore m_semaphore;
        private readonly Task<Releaser> m_releaser;

        public AsyncLock()
        {
            m_semaphore = new AsyncSemaphore(1);
            m_releaser = Task.FromResult(new Releaser(this));
        }

        public Task<Releaser> LockAsync()
        {
            var wait = m_semaphore.WaitAsync();

            // When the wait finished at once, the cached completed task is reused and no
            // continuation is allocated.
            return wait.IsCompleted ?
                m_releaser :
                wait.ContinueWith((_, state) => new Releaser((AsyncLock)state),
                    this, CancellationToken.None,
                    TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        public struct Releaser : IDisposable
        {
            private readonly AsyncLock m_toRelease;

            internal Releaser(AsyncLock toRelease) { m_toRelease = toRelease; }

			public void Dispose()
			{
				if (m_toRelease != null)
					m_toRelease.m_semaphore.Release();
			}
        }
    }
}
