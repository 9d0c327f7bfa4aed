namespace MudBlazor;

/// <summary>
/// Extensions for converting ObjectPosition enumerations to string or html description
/// </summary>
public static class ObjectPositionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string.
    /// </summary>
    /// <param name="mudEnum">Enum value.</param>
    public static string ToDescriptionString(this ObjectPosition mudEnum) =>
        mudEnum switch
        {
            ObjectPosition.Center => "center",
            ObjectPosition.Top => "top",
            ObjectPosition.Bottom => "bottom",
            ObjectPosition.Left => "left",
            ObjectPosition.LeftTop => "left-top",
            ObjectPosition.LeftBottom => "left-bottom",
            ObjectPosition.Right => "right",
            ObjectPosition.RightTop => "right-top",
            ObjectPosition.RightBottom => "right-bottom",
            _ => mudEnum.ToString().ToLower(),
        };
}
