namespace MudBlazor;

/// <summary>
/// Extensions for converting TabHeaderPosition enumerations to string or html description
/// </summary>
public static class TabHeaderPositionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this TabHeaderPosition mudEnum) =>
        mudEnum switch
        {
            TabHeaderPosition.After => "after",
            TabHeaderPosition.Before => "before",
            TabHeaderPosition.None => "none",
            _ => mudEnum.ToString().ToLower(),
        };
}
