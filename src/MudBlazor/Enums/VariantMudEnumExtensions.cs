namespace MudBlazor;

/// <summary>
/// Extensions for converting Variant enumerations to string or html description
/// </summary>
public static class VariantMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Variant mudEnum) =>
        mudEnum switch
        {
            Variant.Text => "text",
            Variant.Filled => "filled",
            Variant.Outlined => "outlined",
            _ => mudEnum.ToString().ToLower(),
        };
}
