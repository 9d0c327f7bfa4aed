namespace MudBlazor;

/// <summary>
/// Extensions for converting DrawerVariant enumerations to string or html description
/// </summary>
public static class DrawerVariantMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this DrawerVariant mudEnum) =>
        mudEnum switch
        {
            DrawerVariant.Temporary => "temporary",
            DrawerVariant.Responsive => "responsive",
            DrawerVariant.Persistent => "persistent",
            DrawerVariant.Mini => "mini",
            _ => mudEnum.ToString().ToLower(),
        };
}
