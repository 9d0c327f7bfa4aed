namespace MudBlazor;

/// <summary>
/// Extensions for converting Size enumerations to string or html description
/// </summary>
public static class SizeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Size mudEnum) =>
        mudEnum switch
        {
            Size.Small => "small",
            Size.Medium => "medium",
            Size.Large => "large",
            _ => mudEnum.ToString().ToLower(),
        };
}
