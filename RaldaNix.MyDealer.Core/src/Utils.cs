/*
 * Provides a debounce helper for search input and a trimmer for URI strings, built on a small
 * cancellable one-shot timer. DelayedSearch keeps one shared timer and replaces it on each call,
 * so only the action from the last call within 300 ms runs, via the default task scheduler rather
 * than the caller's thread.
 */
using System;
using System.Threading;

namespace RaldaNix.MyDealer.Core
{
    public static class Utils
    {
        static readonly TimeSpan _delayedTextChangedTimeout = TimeSpan.FromMilliseconds(300);
        static Timer _delayedTextChangedTimer;

        public static void DelayedSearch(Action filterList)
        {
            // Cancelling the previous timer drops its pending action; a timer that already fired
            // is unaffected.
            _delayedTextChangedTimer?.Cancel();
            // The callback cancels its own timer, not whichever one the field holds by then.
            Timer timer = null;
            // The due time is the TimeSpan's Milliseconds component, which equals 300 here only
            // because the timeout is under one second.
            _delayedTextChangedTimer = timer = new Timer(s =>
            {
                timer.Cancel();
                filterList();
            },
                                    null,
                                    _delayedTextChangedTimeout.Milliseconds);
        }

		/// <summary>
		/// Trims spaces around each '?'-separated segment and rejoins the segments, e.g. " a ? b=1
		/// " becomes "a?b=1"; null input throws.
		/// </summary>
		public static string TrimForUri(string input)
        {
            var splitted = input.Split(new[] { '?' });
			string output = null;
            foreach (var i in splitted)
            {
                output = output == null ? i.Trim(new[] { ' ' }) : $"{output}?{i.Trim(new[] { ' ' })}";
            }
            return output;
		}
	}

	/// <summary>
	/// One-shot timer: the callback runs once after dueTime ms unless Cancel or Dispose comes
	/// first.
	/// </summary>
	sealed class Timer : CancellationTokenSource, IDisposable
	{
		internal Timer(TimerCallback callback, object state, int dueTime)
		{
            // OnlyOnRanToCompletion skips the callback when the delay is cancelled; the callback
            // and its state are passed to the continuation as a tuple.
            System.Threading.Tasks.Task.Delay(dueTime, Token)
            .ContinueWith((t, s) =>
            {
                var tuple = (Tuple<TimerCallback, object>)s;
                tuple.Item1(tuple.Item2);
            }, Tuple.Create(callback, state),
            CancellationToken.None,
            System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously | System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion,
            System.Threading.Tasks.TaskScheduler.Default);
		}
        // Same as Cancel

        public void Dispose()
        {
            Cancel();
        }
	}
}
