namespace MudBlazor;

/// <summary>
/// Extensions for converting Justify enumerations to string or html description
/// </summary>
public static class JustifyMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Justify mudEnum) =>
        mudEnum switch
        {
            Justify.FlexStart => "start",
            Justify.Center => "center",
            Justify.FlexEnd => "end",
            Justify.SpaceBetween => "space-between",
            Justify.SpaceAround => "space-around",
            Justify.SpaceEvenly => "space-evenly",
            _ => mudEnum.ToString().ToLower(),
        };
}
