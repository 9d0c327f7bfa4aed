namespace MudBlazor;

/// <summary>
/// Extensions for converting Page enumerations to string or html description
/// </summary>
public static class PageMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Page mudEnum) => mudEnum.ToString().ToLower();
}
