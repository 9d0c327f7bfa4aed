namespace MudBlazor;

/// <summary>
/// Extensions for converting SnackbarDuplicatesBehavior enumerations to string or html description
/// </summary>
public static class SnackbarDuplicatesBehaviorMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this SnackbarDuplicatesBehavior mudEnum) => mudEnum.ToString().ToLower();
}
