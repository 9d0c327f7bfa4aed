namespace MudBlazor;

/// <summary>
/// Extensions for converting LabelPosition enumerations to string or html description
/// </summary>
public static class LabelPositionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this LabelPosition mudEnum) =>
        mudEnum switch
        {
            LabelPosition.Start => "start",
            LabelPosition.End => "end",
            _ => mudEnum.ToString().ToLower(),
        };
}
