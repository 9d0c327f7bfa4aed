namespace MudBlazor;

/// <summary>
/// Extensions for converting Severity enumerations to string or html description
/// </summary>
public static class SeverityMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Severity mudEnum) =>
        mudEnum switch
        {
            Severity.Normal => "normal",
            Severity.Info => "info",
            Severity.Success => "success",
            Severity.Warning => "warning",
            Severity.Error => "error",
            _ => mudEnum.ToString().ToLower(),
        };
}
