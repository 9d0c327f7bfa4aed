namespace MudBlazor;

/// <summary>
/// Extensions for converting ResizeMode enumerations to string or html description
/// </summary>
public static class ResizeModeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this ResizeMode mudEnum) =>
        mudEnum switch
        {
            ResizeMode.None => "none",
            ResizeMode.Column => "column",
            ResizeMode.Container => "container",
            _ => mudEnum.ToString().ToLower(),
        };
}
