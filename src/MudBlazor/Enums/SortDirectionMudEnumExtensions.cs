namespace MudBlazor;

/// <summary>
/// Extensions for converting SortDirection enumerations to string or html description
/// </summary>
public static class SortDirectionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this SortDirection mudEnum) =>
        mudEnum switch
        {
            SortDirection.None => "none",
            SortDirection.Ascending => "ascending",
            SortDirection.Descending => "descending",
            _ => mudEnum.ToString().ToLower(),
        };
}
