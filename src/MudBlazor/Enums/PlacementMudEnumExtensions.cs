namespace MudBlazor;

/// <summary>
/// Extensions for converting Placement enumerations to string or html description
/// </summary>
public static class PlacementMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Placement mudEnum) =>
        mudEnum switch
        {
            Placement.Left => "left",
            Placement.Right => "right",
            Placement.End => "end",
            Placement.Start => "start",
            Placement.Top => "top",
            Placement.Bottom => "bottom",
            _ => mudEnum.ToString().ToLower(),
        };
}
