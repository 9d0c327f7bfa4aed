namespace MudBlazor;

/// <summary>
/// Extensions for converting SwipeDirection enumerations to string or html description
/// </summary>
public static class SwipeDirectionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this SwipeDirection mudEnum) => mudEnum.ToString().ToLower();
}
