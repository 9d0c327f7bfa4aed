namespace MudBlazor;

/// <summary>
/// Extensions for converting Anchor enumerations to string or html description
/// </summary>
public static class AnchorMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Anchor mudEnum) =>
        mudEnum switch
        {
            Anchor.Left => "left",
            Anchor.Right => "right",
            Anchor.Start => "start",
            Anchor.End => "end",
            Anchor.Top => "top",
            Anchor.Bottom => "bottom",
            _ => mudEnum.ToString().ToLower(),
        };
}
