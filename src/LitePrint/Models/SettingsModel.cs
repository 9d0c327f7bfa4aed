namespace LitePrint.Models;

public class SettingsModel
{
    public int MultiCutTimeout { get; set; }
}
