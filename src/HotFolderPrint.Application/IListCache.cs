/*
 * Generic in-memory list store: replace, add, remove and read models.
 */
namespace HotFolderPrint.Application;

public interface IListCache<TModel> where TModel : class
{
    void Set(List<TModel> models);
    void Add(TModel model);
    void Remove(TModel model);
    List<TModel> Get();
}
