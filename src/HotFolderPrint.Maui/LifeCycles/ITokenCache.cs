namespace HotFolderPrint.Maui.LifeCycles;

public interface ITokenCache {
    void Add(CancellationTokenSource token);
    List<CancellationTokenSource> GetAll();
}
