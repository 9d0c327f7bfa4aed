namespace MudBlazor;

/// <summary>
/// Extensions for converting Typo enumerations to string or html description
/// </summary>
public static class TypoMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Typo mudEnum) =>
        mudEnum switch
        {
            Typo.inherit => "inherit",
            Typo.h1 => "h1",
            Typo.h2 => "h2",
            Typo.h3 => "h3",
            Typo.h4 => "h4",
            Typo.h5 => "h5",
            Typo.h6 => "h6",
            Typo.subtitle1 => "subtitle1",
            Typo.subtitle2 => "subtitle2",
            Typo.body1 => "body1",
            Typo.body2 => "body2",
            Typo.button => "button",
            Typo.caption => "caption",
            Typo.overline => "overline",
            _ => mudEnum.ToString().ToLower(),
        };
}
