namespace MudBlazor;

/// <summary>
/// Extensions for converting PickerVariant enumerations to string or html description
/// </summary>
public static class PickerVariantMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this PickerVariant mudEnum) =>
        mudEnum switch
        {
            PickerVariant.Inline => "inline",
            PickerVariant.Dialog => "dialog",
            PickerVariant.Static => "static",
            _ => mudEnum.ToString().ToLower(),
        };
}
