namespace MudBlazor;

/// <summary>
/// Extensions for converting ObjectFit enumerations to string or html description
/// </summary>
public static class ObjectFitMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string.
    /// </summary>
    /// <param name="mudEnum">Enum value.</param>
    public static string ToDescriptionString(this ObjectFit mudEnum) =>
        mudEnum switch
        {
            ObjectFit.None => "none",
            ObjectFit.Cover => "cover",
            ObjectFit.Contain => "contain",
            ObjectFit.Fill => "fill",
            ObjectFit.ScaleDown => "scale-down",
            _ => mudEnum.ToString().ToLower(),
        };
}
