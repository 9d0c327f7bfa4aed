namespace MudBlazor;

/// <summary>
/// Extensions for converting Underline enumerations to string or html description
/// </summary>
public static class UnderlineMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Underline mudEnum) =>
        mudEnum switch
        {
            Underline.None => "none",
            Underline.Hover => "hover",
            Underline.Always => "always",
            _ => mudEnum.ToString().ToLower(),
        };
}
