namespace MudBlazor;

/// <summary>
/// Extensions for converting Margin enumerations to string or html description
/// </summary>
public static class MarginMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Margin mudEnum) =>
        mudEnum switch
        {
            Margin.None => "none",
            Margin.Dense => "dense",
            Margin.Normal => "normal",
            _ => mudEnum.ToString().ToLower(),
        };
}
