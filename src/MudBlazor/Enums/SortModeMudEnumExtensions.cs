namespace MudBlazor;

/// <summary>
/// Extensions for converting SortMode enumerations to string or html description
/// </summary>
public static class SortModeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this SortMode mudEnum) =>
        mudEnum switch
        {
            SortMode.None => "none",
            SortMode.Single => "single",
            SortMode.Multiple => "multiple",
            _ => mudEnum.ToString().ToLower(),
        };
}
