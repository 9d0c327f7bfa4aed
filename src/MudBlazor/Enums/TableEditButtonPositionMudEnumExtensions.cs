namespace MudBlazor;

/// <summary>
/// Extensions for converting TableEditButtonPosition enumerations to string or html description
/// </summary>
public static class TableEditButtonPositionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string.
    /// </summary>
    /// <param name="mudEnum">Enum value.</param>
    public static string ToDescriptionString(this TableEditButtonPosition mudEnum) => mudEnum.ToString().ToLower();
}
