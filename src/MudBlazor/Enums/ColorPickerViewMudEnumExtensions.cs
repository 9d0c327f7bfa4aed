namespace MudBlazor;

/// <summary>
/// Extensions for converting ColorPickerView enumerations to string or html description
/// </summary>
public static class ColorPickerViewMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this ColorPickerView mudEnum) => mudEnum.ToString().ToLower();
}
