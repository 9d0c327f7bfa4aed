namespace MudBlazor;

/// <summary>
/// Extensions for converting TimeEditMode enumerations to string or html description
/// </summary>
public static class TimeEditModeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this TimeEditMode mudEnum) => mudEnum.ToString().ToLower();
}
