namespace MudBlazor;

/// <summary>
/// Extensions for converting HorizontalAlignment enumerations to string or html description
/// </summary>
public static class HorizontalAlignmentMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this HorizontalAlignment mudEnum) =>
        mudEnum switch
        {
            HorizontalAlignment.Center => "center",
            HorizontalAlignment.Left => "left",
            HorizontalAlignment.Right => "right",
            HorizontalAlignment.Start => "start",
            HorizontalAlignment.End => "end",
            _ => mudEnum.ToString().ToLower(),
        };
}
