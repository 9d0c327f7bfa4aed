namespace MudBlazor;

/// <summary>
/// Extensions for converting TabInteractionType enumerations to string or html description
/// </summary>
public static class TabInteractionTypeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this TabInteractionType mudEnum) => mudEnum.ToString().ToLower();
}
