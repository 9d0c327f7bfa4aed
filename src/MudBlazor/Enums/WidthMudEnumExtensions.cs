namespace MudBlazor;

/// <summary>
/// Extensions for converting Width enumerations to string or html description
/// </summary>
public static class WidthMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Width mudEnum) =>
        mudEnum switch
        {
            Width.xs => "xs",
            Width.sm => "sm",
            Width.md => "md",
            Width.lg => "lg",
            Width.xl => "xl",
            Width.xxl => "xxl",
            Width.False => "false",
            _ => mudEnum.ToString().ToLower(),
        };
}
