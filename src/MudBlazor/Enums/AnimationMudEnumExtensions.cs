namespace MudBlazor;

/// <summary>
/// Extensions for converting Animation enumerations to string or html description
/// </summary>
public static class AnimationMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Animation mudEnum) =>
        mudEnum switch
        {
            Animation.False => "false",
            Animation.Pulse => "pulse",
            Animation.Wave => "wave",
            _ => mudEnum.ToString().ToLower(),
        };
}
