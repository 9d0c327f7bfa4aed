using HotFolderPrint.Application;

namespace HotFolderPrint.Adapters.HostSystem;

public sealed class ListCache<TModel> : IListCache<TModel>
    where TModel : class
{
    public void Add(TModel model)
    {
        // protect from additional uploads
        if (!_cache.Contains(model))
        {
            _cache.Add(model);
        }
    }

    public List<TModel> Get()
    {
        return _cache;
    }

    public void Remove(TModel model)
    {
        if (_cache.Contains(model))
        {
            _cache.Remove(model);
        }
    }

    public void Set(List<TModel> models)
    {
        // a new list: a list an earlier Get() returned keeps its items
        _cache = new List<TModel>(models);
    }

    private static List<TModel> _cache = new();
}
