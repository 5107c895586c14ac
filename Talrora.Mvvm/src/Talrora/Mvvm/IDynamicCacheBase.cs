/*
 * Describes a keyed DynamicData SourceCache with members to start it, remove an item by key and
 * request a refresh.
 */
using DynamicData;

using ReactiveUI;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;

using Talrora.Mvvm;

namespace Talrora.Mvvm
{
    public interface IDynamicCacheBase<TModel,TKey> where TModel : class
    {
        SourceCache<TModel, TKey> ItemCache { get; }
        Boolean Started { get; }
        void Remove(TKey id);
        IDisposable Start();
        void ForceRefresh();
    }
}
