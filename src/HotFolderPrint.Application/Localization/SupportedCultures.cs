/*
 * Lists the seven cultures the app offers, building a new array of new CultureInfo objects on
 * every call, so changing one result never affects another.
 */
using System.Globalization;

namespace HotFolderPrint.Application.Localization;

public sealed class SupportedCultures
{
    public static CultureInfo[] GetSupportedCultures()
    {
        // IMPORTANT: First culture should be English - default culture
        return
        [
            new CultureInfo("en"),
            new CultureInfo("fr-FR"),
            new CultureInfo("fr-CA"),
            new CultureInfo("de-DE"),
            new CultureInfo("it-IT"),
            new CultureInfo("es-ES"),
            new CultureInfo("es-419")
        ];
    }
}
