namespace MudBlazor;

/// <summary>
/// Extensions for converting SelectionMode enumerations to string or html description
/// </summary>
public static class SelectionModeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this SelectionMode mudEnum) =>
        mudEnum switch
        {
            SelectionMode.SingleSelection => "single-selection",
            SelectionMode.MultiSelection => "multi-selection",
            SelectionMode.ToggleSelection => "toggle-selection",
            _ => mudEnum.ToString().ToLower(),
        };
}
