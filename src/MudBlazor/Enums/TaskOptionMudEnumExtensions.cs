/*
 * Describes a TaskOption value by its member name in lower case.
 */
namespace MudBlazor;

public static class TaskOptionMudEnumExtensions
{
    public static string ToDescriptionString(this TaskOption mudEnum) => mudEnum.ToString().ToLower();
}
