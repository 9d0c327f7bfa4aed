namespace MudBlazor;

/// <summary>
/// Extensions for converting Adornment enumerations to string or html description
/// </summary>
public static class AdornmentMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Adornment mudEnum) =>
        mudEnum switch
        {
            Adornment.None => "none",
            Adornment.Start => "start",
            Adornment.End => "end",
            _ => mudEnum.ToString().ToLower(),
        };
}
