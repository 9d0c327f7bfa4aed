namespace MudBlazor;

/// <summary>
/// Extensions for converting DefaultFocus enumerations to string or html description
/// </summary>
public static class DefaultFocusMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this DefaultFocus mudEnum) => mudEnum.ToString().ToLower();
}
