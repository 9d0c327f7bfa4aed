namespace MudBlazor;

/// <summary>
/// Extensions for converting DataGridEditTrigger enumerations to string or html description
/// </summary>
public static class DataGridEditTriggerMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this DataGridEditTrigger mudEnum) => mudEnum.ToString().ToLower();
}
