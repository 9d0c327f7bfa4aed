namespace MudBlazor;

/// <summary>
/// Extensions for converting DividerType enumerations to string or html description
/// </summary>
public static class DividerTypeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this DividerType mudEnum) =>
        mudEnum switch
        {
            DividerType.FullWidth => "fullwidth",
            DividerType.Inset => "inset",
            DividerType.Middle => "middle",
            _ => mudEnum.ToString().ToLower(),
        };
}
