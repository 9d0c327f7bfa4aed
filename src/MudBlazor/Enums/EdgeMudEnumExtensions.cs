namespace MudBlazor;

/// <summary>
/// Extensions for converting Edge enumerations to string or html description
/// </summary>
public static class EdgeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this Edge mudEnum) =>
        mudEnum switch
        {
            Edge.False => "false",
            Edge.Start => "start",
            Edge.End => "end",
            _ => mudEnum.ToString().ToLower(),
        };
}
