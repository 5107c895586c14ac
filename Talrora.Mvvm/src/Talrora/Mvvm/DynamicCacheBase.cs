/*
 * Keeps a DynamicData SourceCache in step with data that a derived class fetches through
 * RequestDataAsync, on a schedule driven by a StopOnDisposeTask. Start creates the runner on the
 * first call and hands out reference-counted handles. Each run calls RefreshDataAsync, which
 * removes cached items whose keys are missing from the fetch, adds new ones and copies changed
 * values into existing instances. The stored-data hooks serve as a fallback when a fetch returns
 * null and the cache is empty, and as a periodic snapshot. An AutoResetEvent lets Start and
 * ForceRefresh block until a run has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using Microsoft.Extensions.Logging;
using Talrora.Common;

namespace Talrora.Mvvm
{
    public abstract class DynamicCacheBase<TModel, TKey> : IDisposable,
        IDynamicCacheBase<TModel, TKey> where TModel : class
    {
        #region Constants

        /// <summary>
        /// Serves both as the default refresh interval and as the timeout, in milliseconds, for
        /// every wait on a finished run.
        /// </summary>
        private const int RefreshWaitTime = 10000;

        /// <summary>
        /// Minimum gap between two calls to StoreDataAsync.
        /// </summary>
        private const int StoreCacheIntervalSeconds = 300;

        #endregion

        #region Fields

        protected readonly CompositeDisposable m_disposables;

        private readonly Func<TModel, TKey> m_keySelector;

        private ILogger m_logger;

        private RefCountDisposable m_refCountDisposable;

        private StopOnDisposeTask m_taskRunner;

        /// <summary>
        /// Set at the end of each run, so a single waiter is released per completed refresh.
        /// </summary>
        private readonly AutoResetEvent m_waitForceRunCompleteEvent;

        private int m_refreshInterval;

        private DateTime m_lastStoreDataTime;

        private DateTime m_lastSuccessfulRefresh;

        #endregion

        #region Constructor

        public DynamicCacheBase(Func<TModel, TKey> keySelector, ILogger logger)
        {
            m_disposables = new CompositeDisposable();
            m_waitForceRunCompleteEvent = new AutoResetEvent(false);

            m_keySelector = keySelector;
            m_logger = logger;

            ItemCache = new SourceCache<TModel, TKey>(keySelector);

            m_refreshInterval = RefreshWaitTime;
            // Back-dating by the full interval lets the first successful refresh already pass the
            // time check in RefreshDataAsync.
            m_lastStoreDataTime = DateTime.UtcNow.AddSeconds(-StoreCacheIntervalSeconds);
        }

        #endregion

        #region Properties

        public int RefreshIntervalMilliseconds
        {
            get => m_refreshInterval;
            set
            {
                m_refreshInterval = value;
                // Changing the interval while running updates the live runner as well.
                if (m_taskRunner != null)
                {
                    m_taskRunner.WaitTime = value;
                }
            }
        }

        public SourceCache<TModel, TKey> ItemCache { get; private set; }

        public bool Started => m_taskRunner != null;

        #endregion

        #region Methods

        #region IDisposable

        private bool m_disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposedValue)
            {
                // Stops the refresh runs even while handles returned by Start are still held.
                m_taskRunner?.Dispose();
                m_disposables.Dispose();

                m_disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public void Remove(TKey id)
        {
            ItemCache.Remove(id);
        }

        public void ForceRefresh()
        {
            m_taskRunner?.ForceRun();

            // Returns after the run completes or after 10000 ms, whichever comes first; with no
            // runner it simply waits out the timeout.
            m_waitForceRunCompleteEvent.WaitOne(RefreshWaitTime);
        }

        public IDisposable Start()
        {
            if (m_taskRunner != default)
            {
                ForceRefresh();
            }
            else
            {
                m_taskRunner = new StopOnDisposeTask(RefreshIntervalMilliseconds, m_logger, GetType().Name);
                // When the task returned by the runner's Start completes, the reference is
                // cleared, so Started turns false and a later Start builds a new runner.
                m_taskRunner.Start(async (token) =>
                {
                    try
                    {
                        await RefreshDataAsync(token);
                    }
                    catch (ObjectDisposedException)
                    {
                    }

                    m_waitForceRunCompleteEvent.Set();
                }).ContinueWith(t => m_taskRunner = null);

                // The caller's handle is taken before the primary reference is dropped, so the
                // runner is disposed once every handed-out handle has been disposed.
                m_refCountDisposable = new RefCountDisposable(m_taskRunner);

                var observerDisposer = m_refCountDisposable.GetDisposable();
                m_refCountDisposable.Dispose();

                // The first call blocks until the initial load finishes or the timeout expires.
                m_waitForceRunCompleteEvent.WaitOne(RefreshWaitTime);

                return observerDisposer;
            }

            // Later calls force a refresh and then hand out another handle on the same runner.
            return m_refCountDisposable.GetDisposable();
        }

        protected abstract Task<IEnumerable<TModel>> RequestDataAsync(CancellationToken cancellationToken);

        protected virtual async Task RefreshDataAsync(CancellationToken cancellationToken)
        {
            var data = await RequestDataAsync(cancellationToken);

            // A cancelled run leaves the cache untouched.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (data == null)
            {
                // Stored data is only used to seed an empty cache, so a failed fetch never
                // replaces live items.
                if (!ItemCache.Items.Any())
                {
                    data = await RequestStoredDataAsync(cancellationToken);
                }
            }
            else
            {
                // Only a real fetch updates this time, so stored data loaded as a fallback is
                // never written back as a snapshot.
                m_lastSuccessfulRefresh = DateTime.UtcNow;
            }

            if (data == null)
            {
                return;
            }

            var items = data.ToList();
            // For each cached item this scans the whole fetched list. Example: cache keys {1,2,3}
            // and fetched keys {2,3,4} remove key 1, add key 4, and compare 2 and 3.
            var missingItems =
                ItemCache.Items.Where(p => !items.Any(np => m_keySelector(p).Equals(m_keySelector(np)))).ToList();

            ItemCache.RemoveKeys(missingItems.Select(k => m_keySelector(k)));

            foreach (var item in items)
            {
                var cacheItem = ItemCache.Lookup(m_keySelector(item));
                if (!cacheItem.HasValue)
                {
                    ItemCache.AddOrUpdate(item);
                }
                else
                {
                    // The cached instance is kept and its values are overwritten, so objects
                    // already bound to it see the change, and then a refresh is signalled for that
                    // key.
                    if (!item.Equals(cacheItem.Value))
                    {
                        cacheItem.Value.CopyFrom(item);
                        ItemCache.Refresh(item);
                    }
                }
            }

            // Example: with the last store at 10:00:00, a successful refresh at 10:05:01 stores
            // again, but one at 10:04:00 does not.
            if ((DateTime.UtcNow - m_lastStoreDataTime).TotalSeconds > StoreCacheIntervalSeconds &&
                m_lastSuccessfulRefresh > m_lastStoreDataTime)
            {
                try
                {
                    await StoreDataAsync(data, cancellationToken);
                    m_lastStoreDataTime = DateTime.UtcNow;
                }
                catch (Exception ex)
                {
                    m_logger.LogError(ex, $"Store {typeof(TModel).Name} failed: {ex.Message}");
                }
            }
        }

        private TKey GetKey(TModel k) => m_keySelector(k);

        protected virtual async Task StoreDataAsync(IEnumerable<TModel> data,
            CancellationToken cancellationToken = default)
        {
            await Task.CompletedTask;
        }

        protected virtual async Task<IEnumerable<TModel>> RequestStoredDataAsync(
            CancellationToken cancellationToken = default)
        {
            // The empty sequence is not null, so the sync still runs, but with an empty cache
            // there is nothing to remove.
            return await Task.FromResult(Enumerable.Empty<TModel>());
        }
        #endregion
    }
}
