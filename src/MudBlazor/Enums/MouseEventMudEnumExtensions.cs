namespace MudBlazor;

/// <summary>
/// Extensions for converting MouseEvent enumerations to string or html description
/// </summary>
public static class MouseEventMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this MouseEvent mudEnum) => mudEnum.ToString().ToLower();
}
