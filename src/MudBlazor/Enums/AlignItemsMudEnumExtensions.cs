namespace MudBlazor;

/// <summary>
/// Extensions for converting AlignItems enumerations to string or html description
/// </summary>
public static class AlignItemsMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this AlignItems mudEnum) =>
        mudEnum switch
        {
            AlignItems.Baseline => "baseline",
            AlignItems.Center => "center",
            AlignItems.Start => "start",
            AlignItems.End => "end",
            AlignItems.Stretch => "stretch",
            _ => mudEnum.ToString().ToLower(),
        };
}
