namespace MudBlazor;

/// <summary>
/// Extensions for converting Color enumerations to string or html description
/// </summary>
public static class ColorMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Color mudEnum) =>
        mudEnum switch
        {
            Color.Default => "default",
            Color.Primary => "primary",
            Color.Secondary => "secondary",
            Color.Tertiary => "tertiary",
            Color.Info => "info",
            Color.Success => "success",
            Color.Warning => "warning",
            Color.Error => "error",
            Color.Dark => "dark",
            Color.Transparent => "transparent",
            Color.Inherit => "inherit",
            Color.Surface => "surface",
            _ => mudEnum.ToString().ToLower(),
        };
}
