namespace MudBlazor;

/// <summary>
/// Extensions for converting Origin enumerations to string or html description
/// </summary>
public static class OriginMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Origin mudEnum) =>
        mudEnum switch
        {
            Origin.TopLeft => "top-left",
            Origin.TopCenter => "top-center",
            Origin.TopRight => "top-right",
            Origin.CenterLeft => "center-left",
            Origin.CenterCenter => "center-center",
            Origin.CenterRight => "center-right",
            Origin.BottomLeft => "bottom-left",
            Origin.BottomCenter => "bottom-center",
            Origin.BottomRight => "bottom-right",
            _ => mudEnum.ToString().ToLower(),
        };
}
