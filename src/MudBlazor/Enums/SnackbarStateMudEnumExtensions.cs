namespace MudBlazor;

/// <summary>
/// Extensions for converting SnackbarState enumerations to string or html description
/// </summary>
internal static class SnackbarStateMudEnumExtensions
{
    /// <summary>
    /// Internal, so only callable within this assembly. It lowercases the member name.
    /// </summary>
    internal static string ToDescriptionString(this SnackbarState mudEnum) => mudEnum.ToString().ToLower();
}
