namespace MudBlazor;

/// <summary>
/// Extensions for converting TimelinePosition enumerations to string or html description
/// </summary>
public static class TimelinePositionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this TimelinePosition mudEnum) =>
        mudEnum switch
        {
            TimelinePosition.Alternate => "alternate",
            TimelinePosition.Top => "top",
            TimelinePosition.Bottom => "bottom",
            TimelinePosition.Left => "left",
            TimelinePosition.Right => "right",
            TimelinePosition.Start => "start",
            TimelinePosition.End => "end",
            _ => mudEnum.ToString().ToLower(),
        };
}
