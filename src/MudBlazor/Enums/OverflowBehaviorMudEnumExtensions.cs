namespace MudBlazor;

/// <summary>
/// Extensions for converting OverflowBehavior enumerations to string or html description
/// </summary>
public static class OverflowBehaviorMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this OverflowBehavior mudEnum) =>
        mudEnum switch
        {
            OverflowBehavior.FlipNever => "flip-never",
            OverflowBehavior.FilpOnOpen => "flip-onopen",
            OverflowBehavior.FlipOnOpen => "flip-onopen",
            OverflowBehavior.FlipAlways => "flip-always",
            _ => mudEnum.ToString().ToLower(),
        };
}
