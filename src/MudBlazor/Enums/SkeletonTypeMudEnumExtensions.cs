namespace MudBlazor;

/// <summary>
/// Extensions for converting SkeletonType enumerations to string or html description
/// </summary>
public static class SkeletonTypeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this SkeletonType mudEnum) =>
        mudEnum switch
        {
            SkeletonType.Text => "text",
            SkeletonType.Circle => "circle",
            SkeletonType.Rectangle => "rectangle",
            _ => mudEnum.ToString().ToLower(),
        };
}
