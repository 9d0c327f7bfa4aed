namespace MudBlazor;

/// <summary>
/// Extensions for converting TableApplyButtonPosition enumerations to string or html description
/// </summary>
public static class TableApplyButtonPositionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string.
    /// </summary>
    /// <param name="mudEnum">Enum value.</param>
    public static string ToDescriptionString(this TableApplyButtonPosition mudEnum) => mudEnum.ToString().ToLower();
}
