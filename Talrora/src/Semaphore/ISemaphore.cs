/*
 * Named locks taken with a timeout and an optional recreate interval in seconds, with a Healthy
 * flag whose changes raise HealthChanged.
 */
using System;

namespace Talrora.Semaphore
{
    /// <summary>
    /// Named locks with a reentrant critical section.
    /// </summary>
    public interface ISemaphore
    {
        bool Healthy { get; }
        string[] LockNames { get; }
        event EventHandler<EventArgs> HealthChanged;

        bool InternalAcquireLock(string name, long timeout, int recreateSeconds);
        bool AcquireLock(string name, long timeout);
        bool AcquireLock(string name, long timeout, int recreateIntervalSeconds);
        /// <summary>
        /// The array overloads apply a single timeout to several names.
        /// </summary>
        bool AcquireLock(string[] names, long timeout);
        bool AcquireLock(string[] names, long timeout, int recreateIntervalSeconds);
        bool Acquired(string name);
        bool Acquired(string[] names);
        bool Locked(string name);
        bool Locked(string[] names);
        void ReleaseLock(string name);
        void ReleaseLock(string[] names);
        void ReleaseAll();
        /// <summary>
        /// The critical section takes only a timeout, no name, and LeaveCriticalSection ends it.
        /// </summary>
        bool EnterCriticalSection(long timeout);
        void LeaveCriticalSection();
    }
}
