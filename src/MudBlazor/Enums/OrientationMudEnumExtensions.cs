namespace MudBlazor;

/// <summary>
/// Extensions for converting Orientation enumerations to string or html description
/// </summary>
public static class OrientationMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Orientation mudEnum) =>
        mudEnum switch
        {
            Orientation.Portrait => "portrait",
            Orientation.Landscape => "landscape",
            _ => mudEnum.ToString().ToLower(),
        };
}
