/*
 * Runs an action repeatedly on a background task until disposed. After each run it waits up to
 * WaitTime milliseconds, and the wait ends early on ForceRun or cancellation. Dispose cancels the
 * shared token and waits up to ten seconds for the loop. It then releases the event and token
 * source, so calls go Start, optional ForceRun, then Dispose.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Talrora.Mvvm
{
    [Obsolete("Use StopOnDisposeTask in Common")]
    internal sealed class StopOnDispose : IDisposable
    {
        private AutoResetEvent m_forceRunEvent;
        private CancellationTokenSource m_cancellationTokenSource;
        private readonly ILogger m_logger;
        private readonly string m_name;
        /// <summary>
        /// Milliseconds for each wait between runs; it is read every iteration, so a change applies
        /// from the next wait.
        /// </summary>
        public Int32 WaitTime { get; set; }
        private Task m_task;
        private Boolean m_disposed = false;

        public StopOnDispose(Int32 waitTime, ILogger logger, String name)
        {
            m_forceRunEvent = new AutoResetEvent(false);
            m_cancellationTokenSource = new CancellationTokenSource();
            m_cancellationTokenSource.Token.ThrowIfCancellationRequested();

            m_logger = logger;
            m_name = name;
            WaitTime = waitTime;
        }

        public Task Start(Action<CancellationToken> taskAction)
        {
            // Passing the token means a task cancelled before it starts never runs the loop and
            // ends as Canceled.
            m_task = Task.Run(
                () =>
                {
                    try
                    {
                        m_logger.LogDebug($"{m_name}: Start task");
                        while (!m_cancellationTokenSource.Token.IsCancellationRequested)
                        {
                            // Skips the action once Dispose has begun, even if the loop has not
                            // yet seen cancellation.
                            if (!m_disposed) taskAction.Invoke(m_cancellationTokenSource.Token);
                            // The auto-reset event clears itself on wake, so several ForceRun
                            // calls during one run cause only one extra run.
                            WaitHandle.WaitAny(new[] { m_cancellationTokenSource.Token.WaitHandle, m_forceRunEvent }, WaitTime);
                        }
                    }
                    catch (OperationCanceledException) { } // Expected when token is cancelled
                },
            m_cancellationTokenSource.Token);
            return m_task;
        }

        public void ForceRun()
        {
            // If called before Start, the signal stays set and the first wait returns at once.
            m_forceRunEvent.Set();
        }

        public void Dispose()
        {
            // Later Dispose calls do nothing.
            if (!m_disposed && !m_cancellationTokenSource.IsCancellationRequested)
            {
                m_disposed = true;

                try
                {
                    m_cancellationTokenSource.Cancel();
                    // A timeout returns without error; a task ended by cancellation makes Wait
                    // throw an AggregateException.
                    m_task?.Wait(10000);
                    m_logger.LogDebug($"{m_name}: Stopped task");
                }
                catch (TaskCanceledException) { }
                catch (AggregateException ex)
                {
                    // Only an AggregateException whose first inner exception is exactly
                    // TaskCanceledException is swallowed; any other is rethrown before the cleanup
                    // below.
                    if (ex.InnerExceptions.Count == 0 || ex.InnerExceptions[0].GetType() != typeof(TaskCanceledException))
                    {
                        throw;
                    }
                }

                m_task = null;
                m_forceRunEvent.Dispose();
                m_cancellationTokenSource.Dispose();
            }
        }
    }
}
