/*
 * Runs an action repeatedly on a thread-pool task until disposed. Between runs the loop waits
 * WaitTime milliseconds, returning early when ForceRun signals or disposal cancels the token.
 * Dispose cancels, waits for the loop to end and then frees the event and token source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Talrora.Common
{
    public sealed class StopOnDisposeTask : IDisposable
    {

        private AutoResetEvent m_forceRunEvent;
        private CancellationTokenSource m_cancellationTokenSource;
        private readonly ILogger m_logger;
        private readonly string m_name;
        public int WaitTime { get; set; }
        private Task m_task;
        private bool m_disposed;

        public StopOnDisposeTask(int waitTime, ILogger logger, string name)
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
            m_task = Task.Run(() =>
            {
                var ct = m_cancellationTokenSource.Token;

                try
                {
                    m_logger?.LogDebug(m_name + ": Start task");

                    while (!ct.IsCancellationRequested)
                    {
                        if(!m_disposed)
                            taskAction(ct);
                        // WaitTime 0 reruns the action immediately; -1 waits until ForceRun or
                        // cancellation, since WaitAny treats it as infinite.
                        if(WaitTime!=0)
                            WaitHandle.WaitAny(new WaitHandle[] { ct.WaitHandle,  m_forceRunEvent }, WaitTime);

                    }

                }
                catch (OperationCanceledException)
                {
                    // Cancellation thrown by the action ends the task normally instead of faulting
                    // it.
                    return;
                }

            }, m_cancellationTokenSource.Token);

            return m_task;

        }

        public void ForceRun()
        {
            // Being an AutoResetEvent, several calls before the next wait collapse into one early
            // run, and a signal set during a run makes the next wait return at once.
            m_forceRunEvent.Set();
        }

        public void Dispose()
        {

            if (m_disposed || m_cancellationTokenSource.IsCancellationRequested) return;
            m_disposed = true;
            try
            {
                m_cancellationTokenSource.Cancel();
                // Waits at most ten seconds; the log line and cleanup follow even if the task is
                // still running.
                m_task?.Wait(10000);
                m_logger?.LogDebug(m_name + ": Stopped task");
            }
            catch (TaskCanceledException)
            {
                /* OK */
            }
            catch (AggregateException ae)
            {
                if (ae.InnerExceptions.Count == 0 || ae.InnerExceptions[0].GetType() != typeof(TaskCanceledException))
                    throw;
            }

            m_task = null;
            m_forceRunEvent.Dispose();
            m_cancellationTokenSource.Dispose();
        }

    }
}
