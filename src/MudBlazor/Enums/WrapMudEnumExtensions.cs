namespace MudBlazor;

/// <summary>
/// Extensions for converting Wrap enumerations to string or html description
/// </summary>
public static class WrapMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Wrap mudEnum) =>
        mudEnum switch
        {
            Wrap.NoWrap => "nowrap",
            Wrap.Wrap => "wrap",
            Wrap.WrapReverse => "wrap-reverse",
            _ => mudEnum.ToString().ToLower(),
        };
}
