/*
 * Thread-safe store of cancellation sources. GetAll returns a snapshot list in no guaranteed
 * order, and no entry is ever removed.
 */
using System.Collections.Concurrent;

namespace HotFolderPrint.Maui.LifeCycles;

internal sealed class TokenCache : ITokenCache {
    private readonly ConcurrentBag<CancellationTokenSource> _cache = [];
    public void Add(CancellationTokenSource token) {
        _cache.Add(token);
    }

    public List<CancellationTokenSource> GetAll() {
        return _cache.ToList();
    }
}
