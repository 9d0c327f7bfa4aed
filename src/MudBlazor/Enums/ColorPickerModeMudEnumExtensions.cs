namespace MudBlazor;

/// <summary>
/// Extensions for converting ColorPickerMode enumerations to string or html description
/// </summary>
public static class ColorPickerModeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this ColorPickerMode mudEnum) => mudEnum.ToString().ToLower();
}
