/*
 * Implements named locks as files under a root folder. A lock is held by keeping its file open for
 * ReadWrite with only Read shared. InternalAcquireLock retries the open until its timeout and
 * records the stream in m_locks. ReleaseLock closes the stream, forgets it and deletes the file,
 * and Locked probes a name by trying to delete its file. A background thread runs RestoreLostLocks
 * every 30 seconds. That pass checks that the root folder is writable, reopens lock files whose
 * recreate time has passed, and sets Healthy. Code paths that touch m_locks lock the list itself,
 * and Dispose stops the thread and releases all locks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Talrora.Patterns.ArgumentChecking;

namespace Talrora.Semaphore
{
    public class FileSemaphore : Semaphore, IFileSemaphore
    {
        /// <summary>
        /// A RecreateSeconds of 0 gives ReCreateAt DateTime.MaxValue, so the file is never
        /// reopened.
        /// </summary>
        private class LockInfo
        {
            public int RecreateSeconds { get; set; }
            public DateTime ReCreateAt { get; set; }
            public FileStream Stream { get; set; }
            public string FileName { get; set; }
        }

        /// <summary>
        /// The loop in LostLocksThreadMain runs while this is non-null, so clearing it in Dispose
        /// stops the thread.
        /// </summary>
        private Thread m_restoreLostLocks;
        private bool m_disposed;

        public string RootFolder { get; private set; }

        private List<LockInfo> m_locks = new List<LockInfo>();

        public FileSemaphore(string folder)
        {
            RootFolder = Path.GetFullPath(folder);
            Directory.CreateDirectory(RootFolder);

            // A background thread, so an instance never disposed does not keep the process alive.
            m_restoreLostLocks = new Thread(LostLocksThreadMain) { IsBackground = true };
            m_restoreLostLocks.Start();
        }

        ~FileSemaphore() => Dispose(false);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            // The interrupt and the null field can each end the thread's loop. The loop catches
            // ThreadInterruptedException.
            m_restoreLostLocks?.Interrupt();
            m_restoreLostLocks = null;
            ReleaseAll();
            m_disposed = true;
        }

        public override string[] LockNames
        {
            // Names are reported relative to the root. For example, with root "/locks" a file
            // "/locks/jobs/a" is listed as "jobs/a".
            get { lock (m_locks) return m_locks.Select(lockinfo => Path.GetRelativePath(RootFolder, lockinfo.FileName)).ToArray(); }
        }

        private void LostLocksThreadMain()
        {
            try
            {
                // Starting 30 seconds back makes the first check run at once.
                var lastTime = DateTime.Now.AddSeconds(-30);
                while (m_restoreLostLocks != null)
                {
                    if (lastTime.AddSeconds(30) < DateTime.Now)
                    {
                        RestoreLostLocks();
                        lastTime = DateTime.Now;
                    }

                    // Sleep(0) only yields the time slice, so the loop keeps polling the clock
                    // between checks.
                    Thread.Sleep(0);
                }
            }
            catch (ThreadAbortException) { }
            catch (ThreadInterruptedException) { }
        }

        private void RestoreLostLocks()
        {
            var healthy = true;
            try
            {
                // Create and delete a file in the root folder to ensure that Directory.Exists(m_rootFolder) will always 
                // be true
                try
                {
                    var testfile = Path.Combine(RootFolder, Guid.NewGuid().ToString());
                    File.WriteAllText(testfile, testfile);
                    File.Delete(testfile);
                }
                catch (ThreadAbortException) { return; }
                catch (Exception) { healthy = false; }

                if (healthy)
                {
                    // Callers add and remove locks on their own threads, so the list is read under
                    // its lock.
                    lock (m_locks)
                    foreach (var info in m_locks)
                    {
                        try
                        {
                            // Lock files are reopened only once their time is due. Entries with
                            // RecreateSeconds 0 are never due.
                            if (info.ReCreateAt <= DateTime.Now)
                            {
                                // Re-create File
                                var filename = info.FileName;
                                try
                                {
                                    // The old handle must be closed first. It shares only Read, so
                                    // a second ReadWrite open would fail.
                                    // A failed reopen leaves the closed stream in place, so the
                                    // lock can still be released and the next pass tries again.
                                    info.Stream?.Dispose();
                                }
                                catch { }

                                info.Stream = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                                // With RecreateSeconds 60 the next reopen is due a minute later.
                                // It happens on the first 30-second pass after that, so up to 30
                                // seconds late.
                                info.ReCreateAt = info.RecreateSeconds == 0 ? DateTime.MaxValue : DateTime.Now.AddSeconds(info.RecreateSeconds);
                            }
                        }
                        catch (Exception) { healthy = false; }
                    }
                }

                // Healthy ends up false if the folder probe failed or any reopen threw.
                Healthy = healthy;
            }
            catch (Exception) { Healthy = false; }
        }

        /// <summary>
        /// The timeout is in milliseconds. With 0 there is exactly one attempt, because of the
        /// break below. With WaitInfinite it retries until it succeeds. With 500 it retries for
        /// about 500 ms with no pause between attempts.
        /// </summary>
        public override bool InternalAcquireLock(string name, long timeout, int recreateSeconds = 0)
        {
            var retval = false;
            var ticks = DateTime.Now.AddMilliseconds(timeout);

            while (!retval
                && (DateTime.Now < ticks || timeout == WaitInfinite || timeout == 0))
            {
                try
                {
                    var filename = Path.Combine(RootFolder, name);
                    // Creating the parent folders lets names contain subfolders, such as "jobs/a".
                    Directory.CreateDirectory(Path.GetDirectoryName(filename));
                    var stream = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);

                    DateTime reCreateAt = recreateSeconds == 0 ? DateTime.MaxValue : DateTime.Now.AddSeconds(recreateSeconds);

                    lock (m_locks) m_locks.Add(new LockInfo { FileName = filename, RecreateSeconds = recreateSeconds, ReCreateAt = reCreateAt, Stream = stream });
                    retval = true;
                }
                catch (IOException)
                { }

                if (timeout == 0) // no timeout
                {
                    break;
                }
            }

            return retval;
        }

        /// <summary>
        /// The entry is matched on Path.Combine(RootFolder, name), so the name must be written as
        /// it was when acquired. An unknown name changes nothing.
        /// </summary>
        public override void ReleaseLock(string name)
        {
            Guard.ArgumentNotDefaultValue(name, "name");
            if (m_disposed)
            {
                throw new ObjectDisposedException($"FileSemaphore ReleaseLock: object disposed. Name : [{name}]");
            }
            if (m_locks == null)
            {
                throw new NullReferenceException($"FileSemaphore ReleaseLock: m_locks is null");
            }

            lock (m_locks)
            {
                // The search throws if it meets a null entry or a null stream before reaching a
                // match.
                var streamInfo = m_locks.Find(s =>
                {
                    if (s == null)
                    {
                        throw new NullReferenceException($"FileSemaphore ReleaseLock: Find streaminfo is null");
                    }
                    if (s.Stream == null)
                    {
                        throw new NullReferenceException($"FileSemaphore ReleaseLock: Find stream reference is null");
                    }
                    return s.FileName.Equals(Path.Combine(RootFolder, name));
                });
                if (streamInfo != null)
                {
                    // The entry is taken out of the list before its file is deleted. After that,
                    // Locked no longer finds the file.
                    streamInfo.Stream.Close();
                    m_locks.Remove(streamInfo);
                    File.Delete(streamInfo.FileName);
                    streamInfo.Stream.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns DateTime.MaxValue when the name is not locked. Otherwise it returns the file's
        /// creation time, which a reopen in RestoreLostLocks keeps because OpenOrCreate reuses the
        /// existing file.
        /// </summary>
        public DateTime LockedAt(string name)
        {
            DateTime lockedAt = DateTime.MaxValue;
            if (Locked(name))
                lockedAt = File.GetCreationTime(Path.Combine(RootFolder, name));

            return lockedAt;
        }

        /// <summary>
        /// Tries to delete the file twice, 10 ms apart. If a delete fails, for example while the
        /// file is held open, the exception is swallowed and the file remains, so the result is
        /// true. A lock file that nothing holds is removed as a side effect. If its folder is
        /// missing, the result is false.
        /// </summary>
        public override bool Locked(string name)
        {
            var filename = Path.Combine(RootFolder, name);
            try
            {
                if (Directory.Exists(Path.GetDirectoryName(filename)))
                {
                    File.Delete(filename);
                    Thread.Sleep(10);
                    File.Delete(filename);
                }
            }
            catch (Exception)
            { }
            return File.Exists(filename);
        }
    }
}
