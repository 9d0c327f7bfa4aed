namespace MudBlazor;

/// <summary>
/// Extensions for converting OpenTo enumerations to string or html description
/// </summary>
public static class OpenToMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this OpenTo mudEnum) => mudEnum.ToString().ToLower();
}
