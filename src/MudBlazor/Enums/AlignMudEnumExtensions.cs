namespace MudBlazor;

/// <summary>
/// Extensions for converting Align enumerations to string or html description
/// </summary>
public static class AlignMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Align mudEnum) =>
        mudEnum switch
        {
            Align.Inherit => "inherit",
            Align.Left => "left",
            Align.Center => "center",
            Align.Right => "right",
            Align.Justify => "justify",
            Align.Start => "start",
            Align.End => "end",
            _ => mudEnum.ToString().ToLower(),
        };
}
