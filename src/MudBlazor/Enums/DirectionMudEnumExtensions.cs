namespace MudBlazor;

/// <summary>
/// Extensions for converting Direction enumerations to string or html description
/// </summary>
public static class DirectionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Direction mudEnum) =>
        mudEnum switch
        {
            Direction.Bottom => "bottom",
            Direction.Top => "top",
            Direction.Left => "left",
            Direction.Right => "right",
            Direction.Start => "start",
            Direction.End => "end",
            _ => mudEnum.ToString().ToLower(),
        };
}
