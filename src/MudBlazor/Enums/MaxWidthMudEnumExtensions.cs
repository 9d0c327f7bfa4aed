namespace MudBlazor;

/// <summary>
/// Extensions for converting MaxWidth enumerations to string or html description
/// </summary>
public static class MaxWidthMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this MaxWidth mudEnum) =>
        mudEnum switch
        {
            MaxWidth.Large => "lg",
            MaxWidth.Medium => "md",
            MaxWidth.Small => "sm",
            MaxWidth.ExtraLarge => "xl",
            MaxWidth.ExtraExtraLarge => "xxl",
            MaxWidth.ExtraSmall => "xs",
            MaxWidth.False => "false",
            _ => mudEnum.ToString().ToLower(),
        };
}
