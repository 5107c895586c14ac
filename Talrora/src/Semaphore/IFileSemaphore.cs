/*
 * Adds a root folder, disposal and a per-name LockedAt time to ISemaphore.
 */
using System;

namespace Talrora.Semaphore
{
    public interface IFileSemaphore : ISemaphore, IDisposable
    {
        string RootFolder { get; }
        DateTime LockedAt(string name);
    }
}
