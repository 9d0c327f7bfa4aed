namespace MudBlazor;

/// <summary>
/// Extensions for converting TableEditTrigger enumerations to string or html description
/// </summary>
public static class TableEditTriggerMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this TableEditTrigger mudEnum) => mudEnum.ToString().ToLower();
}
