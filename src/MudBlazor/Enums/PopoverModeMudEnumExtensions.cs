/*
 * Gives a PopoverMode value's member name, lower-cased, as its description.
 */
namespace MudBlazor;

public static class PopoverModeMudEnumExtensions
{
    public static string ToDescriptionString(this PopoverMode mudEnum) => mudEnum.ToString().ToLower();
}
