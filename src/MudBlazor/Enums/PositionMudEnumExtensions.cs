namespace MudBlazor;

/// <summary>
/// Extensions for converting Position enumerations to string or html description
/// </summary>
public static class PositionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Position mudEnum) =>
        mudEnum switch
        {
            Position.Bottom => "bottom",
            Position.Center => "center",
            Position.Top => "top",
            Position.Left => "left",
            Position.Right => "right",
            Position.Start => "start",
            Position.End => "end",
            _ => mudEnum.ToString().ToLower(),
        };
}
