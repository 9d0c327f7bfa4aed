namespace MudBlazor;

/// <summary>
/// Extensions for converting ScrollBehavior enumerations to string or html description
/// </summary>
public static class ScrollBehaviorMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this ScrollBehavior mudEnum) => mudEnum.ToString().ToLower();
}
