namespace MudBlazor;

/// <summary>
/// Extensions for converting DialogPosition enumerations to string or html description
/// </summary>
public static class DialogPositionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this DialogPosition mudEnum) =>
        mudEnum switch
        {
            DialogPosition.Center => "center",
            DialogPosition.CenterLeft => "centerleft",
            DialogPosition.CenterRight => "centerright",
            DialogPosition.TopCenter => "topcenter",
            DialogPosition.TopLeft => "topleft",
            DialogPosition.TopRight => "topright",
            DialogPosition.BottomCenter => "bottomcenter",
            DialogPosition.BottomLeft => "bottomleft",
            DialogPosition.BottomRight => "bottomright",
            DialogPosition.Custom => "custom",
            _ => mudEnum.ToString().ToLower(),
        };
}
