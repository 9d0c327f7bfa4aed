using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HotFolderPrint.Tests.Adapters;

// The stand-in printer's printers (stubs/LitePrintNative, LITEPRINT_PRINTERS_FILE), set before the library is loaded:
// one DS620 with 4x6 media (STANDIN1) unless a test plugs in others
internal static class StandInPrinters
{
    public const string Default = "20:150:400:0";
    private static readonly string File = Path.Combine(Path.GetTempPath(), $"liteprint-printers-{Environment.ProcessId}.txt");

    [DllImport("libc")]
    private static extern int setenv(string name, string value, int overwrite);

    [ModuleInitializer]
    internal static void Initialize()
    {
        Set(Default);
        setenv("LITEPRINT_PRINTERS_FILE", File, 1);
    }

    public static void Set(string printers) => System.IO.File.WriteAllText(File, printers);
}
