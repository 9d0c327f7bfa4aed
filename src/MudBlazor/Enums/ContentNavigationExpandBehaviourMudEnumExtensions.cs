namespace MudBlazor;

/// <summary>
/// Extensions for converting ContentNavigationExpandBehaviour enumerations to string or html description
/// </summary>
public static class ContentNavigationExpandBehaviourMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this ContentNavigationExpandBehaviour mudEnum) => mudEnum.ToString().ToLower();
}
