namespace MudBlazor;

/// <summary>
/// Extensions for converting InputType enumerations to string or html description
/// </summary>
public static class InputTypeMudEnumExtensions
{
    /// <summary>
    /// Returns the description as string
    /// </summary>
    public static string ToDescriptionString(this InputType mudEnum) =>
        mudEnum switch
        {
            InputType.Text => "text",
            InputType.Password => "password",
            InputType.Email => "email",
            InputType.Hidden => "hidden",
            InputType.Number => "number",
            InputType.Search => "search",
            InputType.Telephone => "tel",
            InputType.Url => "url",
            InputType.Color => "color",
            InputType.Date => "date",
            InputType.DateTimeLocal => "datetime-local",
            InputType.Month => "month",
            InputType.Time => "time",
            InputType.Week => "week",
            _ => mudEnum.ToString().ToLower(),
        };
}
