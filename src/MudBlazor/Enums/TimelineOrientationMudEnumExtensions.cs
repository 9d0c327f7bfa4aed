namespace MudBlazor;

/// <summary>
/// Extensions for converting TimelineOrientation enumerations to string or html description
/// </summary>
public static class TimelineOrientationMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this TimelineOrientation mudEnum) =>
        mudEnum switch
        {
            TimelineOrientation.Vertical => "vertical",
            TimelineOrientation.Horizontal => "horizontal",
            _ => mudEnum.ToString().ToLower(),
        };
}
