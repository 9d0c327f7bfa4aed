namespace MudBlazor;

/// <summary>
/// Extensions for converting DrawerClipMode enumerations to string or html description
/// </summary>
public static class DrawerClipModeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this DrawerClipMode mudEnum) =>
        mudEnum switch
        {
            DrawerClipMode.Never => "never",
            DrawerClipMode.Docked => "docked",
            DrawerClipMode.Always => "always",
            _ => mudEnum.ToString().ToLower(),
        };
}
