namespace MudBlazor;

/// <summary>
/// Extensions for converting DataGridFilterCaseSensitivity enumerations to string or html description
/// </summary>
public static class DataGridFilterCaseSensitivityMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this DataGridFilterCaseSensitivity mudEnum) => mudEnum.ToString().ToLower();
}
