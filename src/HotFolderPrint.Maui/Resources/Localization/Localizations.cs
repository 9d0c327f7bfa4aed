namespace HotFolderPrint.Maui.Resources.Localization;

// The type IStringLocalizer<Localizations> names; its texts are in Localizations.resx.
public class Localizations;
