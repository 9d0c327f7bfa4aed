/*
 * Holds one tab's route, its label and its return target.
 */
namespace HotFolderPrint.Maui.Shared;

public class TabItem(string route, string text, string returnUrl)
{
    public string Route { get; } = route;

    public string ReturnUrl { get; } = returnUrl;

    /// <summary>
    /// For example, "/a" with "/b" gives "/a?ReturnUrl=/b", and ReturnUrl is not encoded.
    /// </summary>
    public string RouteWithReturn => Route + "?ReturnUrl=" + ReturnUrl;

    public string Text { get; } = text;

    public string Localization => "Tab_" + Text;
}
