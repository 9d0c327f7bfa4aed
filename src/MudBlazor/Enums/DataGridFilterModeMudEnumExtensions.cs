namespace MudBlazor;

/// <summary>
/// Extensions for converting DataGridFilterMode enumerations to string or html description
/// </summary>
public static class DataGridFilterModeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string.
    /// </summary>
    /// <param name="mudEnum">Enum value.</param>
    public static string ToDescriptionString(this DataGridFilterMode mudEnum) => mudEnum.ToString().ToLower();
}
