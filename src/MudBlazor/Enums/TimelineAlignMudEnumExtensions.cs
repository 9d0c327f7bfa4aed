namespace MudBlazor;

/// <summary>
/// Extensions for converting TimelineAlign enumerations to string or html description
/// </summary>
public static class TimelineAlignMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this TimelineAlign mudEnum) =>
        mudEnum switch
        {
            TimelineAlign.Default => "default",
            TimelineAlign.Start => "start",
            TimelineAlign.End => "end",
            _ => mudEnum.ToString().ToLower(),
        };
}
