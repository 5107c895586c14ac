/*
 * Tests DynamicCacheBase through a subclass whose remote results come from a queue, one per
 * request, and whose stored data is a field the test sets. An empty queue makes a request return
 * null, which lets the tests tell a null answer from an empty one. The tests check loading at
 * Start, updates by key on ForceRefresh, the fallback to stored data, and that requests stop once
 * the handle from Start is disposed.
 */
using System.Collections.Concurrent;
using Talrora.Mvvm;

namespace Talrora.Mvvm.Tests;

public class DynamicCacheBaseTests
{
    public class Item
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    private sealed class Cache : DynamicCacheBase<Item, int>
    {
        public readonly ConcurrentQueue<IEnumerable<Item>> Results = new();
        public IEnumerable<Item> Stored;
        /// <summary>
        /// Incremented with Interlocked because interval refreshes can request from other threads
        /// while the test reads the count.
        /// </summary>
        public int Requests;

        /// <summary>
        /// Items are keyed by Id.
        /// </summary>
        public Cache() : base(i => i.Id, null) { }

        protected override Task<IEnumerable<Item>> RequestDataAsync(CancellationToken cancellationToken)
        {
            Interlocked.Increment(ref Requests);
            // Each request dequeues one prepared result, or returns null once the queue is empty.
            return Task.FromResult(Results.TryDequeue(out var result) ? result : null);
        }

        protected override Task<IEnumerable<Item>> RequestStoredDataAsync(CancellationToken cancellationToken) =>
            Task.FromResult(Stored);
    }

    /// <summary>
    /// Ids are numbered from 1 in the given order: Items("cola", "fanta") gives cola 1 and fanta 2.
    /// </summary>
    private static Item[] Items(params string[] names) => names.Select((n, i) => new Item { Id = i + 1, Name = n }).ToArray();

    [Fact]
    public void Start_loads_at_once_and_ForceRefresh_keeps_the_cache_in_step()
    {
        var cache = new Cache { RefreshIntervalMilliseconds = 60000 };
        cache.Results.Enqueue(Items("cola", "fanta", "bier"));
        cache.Results.Enqueue(Items("cola", "sprite"));

        using (cache.Start())
        {
            // The first load has finished by the time Start returns, because the cache is read at
            // once.
            Assert.True(cache.Started);
            var cola = cache.ItemCache.Lookup(1).Value;
            Assert.Equal(3, cache.ItemCache.Count);

            cache.ForceRefresh();
            // The second result is cola 1 and sprite 2: cola keeps its cached instance, id 2
            // becomes sprite and id 3 is removed.
            Assert.Same(cola, cache.ItemCache.Lookup(1).Value);
            Assert.Equal("sprite", cache.ItemCache.Lookup(2).Value.Name);
            Assert.False(cache.ItemCache.Lookup(3).HasValue);

            // A null result keeps what is there and reads no stored data into a filled cache.
            cache.Stored = Items("stored");
            // The queue is empty by now, so this request returns null.
            cache.ForceRefresh();
            Assert.Equal(new[] { "cola", "sprite" }, cache.ItemCache.Items.OrderBy(i => i.Id).Select(i => i.Name));

            // An empty result empties it.
            cache.Results.Enqueue(Array.Empty<Item>());
            cache.ForceRefresh();
            Assert.Equal(0, cache.ItemCache.Count);
        }

        // After disposal the cache stops. The count taken here must not grow over the next 100 ms.
        SpinWait.SpinUntil(() => !cache.Started, 5000);
        Assert.False(cache.Started);
        var requests = cache.Requests;
        Thread.Sleep(100);
        Assert.Equal(requests, cache.Requests);
    }

    [Fact]
    public void An_empty_cache_with_no_answer_loads_stored_data_and_refreshes_on_its_interval()
    {
        var cache = new Cache { RefreshIntervalMilliseconds = 20, Stored = Items("stored") };
        using (cache.Start())
        {
            Assert.Equal("stored", cache.ItemCache.Lookup(1).Value.Name);
            // With a 20 ms interval, more than five requests within five seconds shows the timer
            // keeps refreshing.
            Assert.True(SpinWait.SpinUntil(() => cache.Requests > 5, 5000));
        }
    }
}
