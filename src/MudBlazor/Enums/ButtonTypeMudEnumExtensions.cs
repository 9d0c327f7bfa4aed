namespace MudBlazor;

/// <summary>
/// Extensions for converting ButtonType enumerations to string or html description
/// </summary>
public static class ButtonTypeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this ButtonType mudEnum) =>
        mudEnum switch
        {
            ButtonType.Button => "button",
            ButtonType.Submit => "submit",
            ButtonType.Reset => "reset",
            _ => mudEnum.ToString().ToLower(),
        };
}
