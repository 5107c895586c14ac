/*
 * Each test gets a FileSemaphore on a fresh temporary root, which is deleted with everything under
 * it on dispose. The tests show that a lock is a file at its root-relative name, and that a
 * multi-name acquire either takes every name or rolls back the ones it already created. They also
 * show that health tracks whether the root accepts files, and that the critical section is a
 * counted lock file.
 */
using Talrora.Semaphore;

namespace Talrora.Tests;

public sealed class FileSemaphoreTests : IDisposable
{
    private readonly string m_root = Path.Combine(Path.GetTempPath(), $"locks-{Guid.NewGuid():N}");
    private readonly FileSemaphore m_semaphore;

    public FileSemaphoreTests() => m_semaphore = new FileSemaphore(m_root);

    public void Dispose()
    {
        m_semaphore.Dispose();
        Directory.Delete(m_root, true);
    }

    [Fact]
    public void A_lock_is_a_file_under_the_root_named_relative_to_it_and_release_deletes_it()
    {
        Assert.True(m_semaphore.AcquireLock(Path.Combine("till", "drawer"), 0));
        Assert.True(File.Exists(Path.Combine(m_root, "till", "drawer")));
        // LockNames reports names relative to the root, not full paths.
        Assert.Equal(new[] { Path.Combine("till", "drawer") }, m_semaphore.LockNames);
        Assert.True(m_semaphore.Acquired(Path.Combine("till", "drawer")));

        m_semaphore.ReleaseLock(Path.Combine("till", "drawer"));
        Assert.False(File.Exists(Path.Combine(m_root, "till", "drawer")));
        Assert.Empty(m_semaphore.LockNames);
    }

    [Fact]
    public void Acquiring_several_names_is_all_or_nothing()
    {
        // A name below a plain file can never be created, so that set fails at its second name;
        // a folder can't be opened as a lock file, so that set throws at its second name.
        File.WriteAllText(Path.Combine(m_root, "blocked"), "");
        Directory.CreateDirectory(Path.Combine(m_root, "cellar"));
        Assert.True(m_semaphore.AcquireLock(new[] { "till" }, 0));

        // False is returned and the first file, already created, is removed, while the earlier
        // till lock is left alone.
        Assert.False(m_semaphore.AcquireLock(new[] { "first", Path.Combine("blocked", "second") }, 0));
        Assert.Equal(new[] { "till" }, m_semaphore.LockNames);
        Assert.False(File.Exists(Path.Combine(m_root, "first")));

        // Here the failure is an exception rather than false, yet the rollback is the same.
        Assert.ThrowsAny<UnauthorizedAccessException>(() => m_semaphore.AcquireLock(new[] { "wine", "cellar" }, 0));
        Assert.Equal(new[] { "till" }, m_semaphore.LockNames);
        Assert.False(File.Exists(Path.Combine(m_root, "wine")));
        Assert.True(File.Exists(Path.Combine(m_root, "till")));

        Assert.True(m_semaphore.AcquireLock(new[] { "first", "second" }, 0));
        // LockNames keeps the order in which locks were acquired.
        Assert.Equal(new[] { "till", "first", "second" }, m_semaphore.LockNames);
    }

    [Fact]
    public void Health_follows_whether_the_root_folder_takes_files()
    {
        // Healthy is polled for up to five seconds rather than read once.
        Assert.True(SpinWait.SpinUntil(() => m_semaphore.Healthy, 5000));
        // Nobody can create a file in /proc, root included.
        using var readOnly = new FileSemaphore("/proc/self");
        // It must stay false for the whole 500 ms.
        Assert.False(SpinWait.SpinUntil(() => readOnly.Healthy, 500));
    }

    [Fact]
    public void The_critical_section_is_reentrant_and_released_by_the_outermost_leave()
    {
        var critical = Path.Combine(m_root, "Critical");
        Assert.True(m_semaphore.EnterCriticalSection(0));
        Assert.True(m_semaphore.EnterCriticalSection(0));
        // The inner leave keeps the Critical file; only the second leave deletes it.
        m_semaphore.LeaveCriticalSection();
        Assert.True(File.Exists(critical));
        m_semaphore.LeaveCriticalSection();
        Assert.False(File.Exists(critical));
    }
}
