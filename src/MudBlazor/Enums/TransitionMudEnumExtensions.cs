namespace MudBlazor;

/// <summary>
/// Extensions for converting Transition enumerations to string or html description
/// </summary>
public static class TransitionMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Transition mudEnum) =>
        mudEnum switch
        {
            Transition.None => nameof(Transition.None),
            Transition.Fade => nameof(Transition.Fade),
            Transition.Slide => nameof(Transition.Slide),
            Transition.Custom => nameof(Transition.Custom),
            _ => mudEnum.ToString().ToLower(),
        };
}
