/*
 * Turns a Breakpoint value into its member name in lower case.
 */
namespace MudBlazor;

public static class BreakpointMudEnumExtensions
{
    public static string ToDescriptionString(this Breakpoint mudEnum) => mudEnum.ToString().ToLower();
}
