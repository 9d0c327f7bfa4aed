/*
 * Turns a PopoverHolderOperation value into its lower-cased member name.
 */
namespace MudBlazor;

public static class PopoverHolderOperationMudEnumExtensions
{
    public static string ToDescriptionString(this PopoverHolderOperation mudEnum) => mudEnum.ToString().ToLower();
}
