/*
 * Base class for named locks whose storage derived classes supply through InternalAcquireLock,
 * ReleaseLock, Locked and LockNames. Operations on several names run inside a reentrant critical
 * section, itself a lock named "Critical" taken once and counted on nesting, so a multi-name call
 * can call single-name methods that enter it again. AcquireLock on several names is
 * all-or-nothing, releasing names taken so far on a failure or exception. Healthy lets derived
 * classes report state changes through HealthChanged.
 */
using System;
using System.Collections.Generic;

namespace Talrora.Semaphore
{
    public abstract class Semaphore : ISemaphore
    {
                    
        public const long WaitInfinite = -1;
        protected const long DefaultTimeout = 1000;
        /// <summary>
        /// recreateSeconds is passed through unchanged from AcquireLock; overloads without it pass
        /// 0.
        /// </summary>
        public abstract bool InternalAcquireLock(string name, long timeout, int recreateSeconds);
        public abstract void ReleaseLock(string name);
        public abstract bool Locked(string name);
        private const string CriticalSectionName = "Critical";
        /// <summary>
        /// Nesting depth of the critical section for this instance; the underlying lock is held
        /// while it is above zero.
        /// </summary>
        private int m_criticalSectionCount;
        public bool EnterCriticalSection(long timeout)
        {
            // Example: the first call takes the lock and sets the count to 1; a nested call sees
            // 1, skips InternalAcquireLock and raises it to 2.
            bool result = m_criticalSectionCount > 0;
            if (m_criticalSectionCount == 0)
                result = InternalAcquireLock(CriticalSectionName, timeout, 0);
            if (result)
            {
                m_criticalSectionCount++;
            }
            return result;
        }
        public void LeaveCriticalSection()
        {
            // Unmatched calls at depth zero are ignored; only the outermost leave releases the
            // lock.
            if (m_criticalSectionCount > 0)
            {

                if (--m_criticalSectionCount == 0)
                {
                    ReleaseLock(CriticalSectionName);
                }
            }
        }
        private bool m_healthy;
        public bool Healthy
        {
            get => m_healthy;
            protected set
            {
                // HealthChanged fires only on an actual change, after the new value is stored.
                var changed = m_healthy != value;
                m_healthy = value;
                if (changed)
                {
                    HealthChanged?.Invoke(this, new EventArgs());
                }
            }
        }
        public event EventHandler<EventArgs> HealthChanged;

        public bool Acquired(string name)
        {

            var result = false;
            if (EnterCriticalSection(DefaultTimeout))
            {
                try
                {
                    // Held names are those LockNames reports, compared with string equality, so
                    // the check is case-sensitive.
                    foreach (var lockName in LockNames)
                    {
                        if (lockName.Equals(name))
                        {
                            result = true;
                            break;
                        }
                    }

                }
                finally
                {
                    LeaveCriticalSection();
                }
            }
            return result;

        }
        public bool Acquired(string[] names)
        {
            var result = false;
            // An empty array yields true once the critical section is entered; false also means
            // the critical section could not be entered within DefaultTimeout.
            if (EnterCriticalSection(DefaultTimeout))
            {
                result = true;
                try
                {
                    foreach (var name in names)
                    {
                        if (!Acquired(name))
                        {
                            result = false;
                            break;
                        }
                    }

                }
                finally
                {
                    LeaveCriticalSection();
                }

            }
            return result;
        }
        public bool Locked(string[] names)
        {
            var result = false;
            if (EnterCriticalSection(DefaultTimeout))
            {
                result = true;
                try
                {
                    foreach (var name in names)
                    {
                        if (!Locked(name))
                        {
                            result = false;
                            break;
                        }
                    }

                }
                finally
                {
                    LeaveCriticalSection();
                }

            }
            return result;
        }
        public void ReleaseLock(string[] names)
        {

            foreach (var name in names)
            {
                ReleaseLock(name);
            }
        }
        public bool AcquireLock(string[] names, long timeout)
        {
            return AcquireLock(names, timeout, 0);
        }
        public bool AcquireLock(string[] names, long timeout, int recreateIntervalSeconds)
        {
            var result = false;
            // The critical section waits DefaultTimeout, while each name waits the caller's
            // timeout. Example: for ["a","b"], if "a" is taken and "b" fails, "a" is released
            // again and false is returned.
            if (EnterCriticalSection(DefaultTimeout))
            {
                result = true;
                try
                {

                    var acquired = new List<string>();
                    try
                    {

                        foreach (var name in names)
                        {
                            if (!AcquireLock(name, timeout, recreateIntervalSeconds))
                            {
                                ReleaseLock(acquired.ToArray());
                                result = false;
                                break;

                            }
                            acquired.Add(name);

                        }

                    }
                    catch (Exception)
                    {
                        ReleaseLock(acquired.ToArray());
                        throw;
                    }

                }
                finally
                {
                    LeaveCriticalSection();
                }

            }
            return result;



        }
        public bool AcquireLock(string name, long timeout)
        {
            // A name this instance already holds succeeds without calling InternalAcquireLock
            // again.
            return (Acquired(name) || InternalAcquireLock(name, timeout, 0));
        }
        public bool AcquireLock(string name, long timeout, int recreateIntervalSeconds)
        {
            return Acquired(name) || InternalAcquireLock(name, timeout, recreateIntervalSeconds);
        }
        public void ReleaseAll()
        {
            // LockNames is read once, and each name in that snapshot is released.
            var lockNames = LockNames;
            foreach (var name in lockNames)
            {
                ReleaseLock(name);
            }
        }
        public abstract string[] LockNames { get; }
    }
}
