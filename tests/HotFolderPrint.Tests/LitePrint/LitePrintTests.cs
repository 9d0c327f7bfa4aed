using System.Reflection;
using IXVONO.Images;
using LitePrint;
using LitePrint.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace HotFolderPrint.Tests.LitePrint;

// Through AddLitePrintService with the stand-in printer (stubs/LitePrintNative, default: one DS620 with 4x6 media).
[Collection(nameof(Adapters.LitePrintAdapterTests))] // the stand-in printer and LitePrint's resource folder are per process
public class LitePrintTests
{
    private static readonly string Res = Unpack();

    // the Res files of HotFolderPrint.Content, unpacked as CreateSystemFilesStartupTask does
    private static string Unpack()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var content = Assembly.Load("HotFolderPrint.Content");
        foreach (var name in content.GetManifestResourceNames())
        {
            var parts = name["HotFolderPrint.Content.".Length..].Split('.');
            var file = Path.Combine([dir, .. parts[..^2], parts[^2] + "." + parts[^1]]);
            Directory.CreateDirectory(Path.GetDirectoryName(file)!);
            using var stream = File.Create(file);
            content.GetManifestResourceStream(name)!.CopyTo(stream);
        }

        return dir;
    }

    private static ServiceProvider Provider(string? res = null)
    {
        ResourceFileExt.SetResourceDirectory(res ?? Res);
        return new ServiceCollection().AddSingleton(typeof(ILogger<>), typeof(NullLogger<>)).AddLitePrintService().BuildServiceProvider();
    }

    [Fact]
    public void Printers_are_listed_with_type_media_status_and_their_print_sizes()
    {
        using var provider = Provider();
        var litePrint = provider.GetRequiredService<ILitePrintService>();

        var printer = Assert.Single(litePrint.GetPrinterInfo());
        Assert.Equal(("DS620", "STANDIN1", PaperTypes.CSP_4x6, "4x6", PrinterStatus.STATUS_OK),
            (printer.PrinterType, printer.SerialNumber, printer.PaperTypesValue, printer.PaperType, printer.Status));
        Assert.True(printer.MediaRemaining > 0);
        Assert.Equal(["s4x6", "s2x6", "s4x2"], litePrint.GetPrintSizes()![0].PrintSizeModels.Select(x => x.PrintSize));
    }

    [Fact]
    public async Task A_queued_4x6_job_is_sent_by_the_driving_loop_and_reported_completed()
    {
        using var provider = Provider();
        var litePrint = provider.GetRequiredService<ILitePrintService>();
        litePrint.GetPrintSizes();
        var photo = Path.Combine(Res, "photo.jpg");
        using (var image = provider.GetRequiredService<IImageFactory>().Create(600, 400))
        {
            image.SaveAsJpeg(photo);
        }

        var done = new TaskCompletionSource<ImageStatus>();
        litePrint.PrintEvent += job => { if (job.Status >= ImageStatus.NotifyJobCompleted) done.TrySetResult(job.Status); };
        litePrint.Print(new PrintJobModel { Id = "4x6", PrintSize = "s4x6", ImageFilename = photo, OvercoatFinishType = Overcoat.OvercoatFinishTypeNotUsed });
        foreach (var service in provider.GetServices<IHostedService>())
        {
            await service.StartAsync(default);
        }

        Assert.Equal(ImageStatus.NotifyJobCompleted, await done.Task.WaitAsync(TimeSpan.FromSeconds(60)));
        var page = new DirectoryInfo(Environment.GetEnvironmentVariable("LITEPRINT_OUTPUT_DIR") ?? "/tmp/liteprint-pages").GetFiles($"STANDIN1-{Environment.ProcessId}-*.ppm").MaxBy(f => f.LastWriteTimeUtc)!;
        // page as big as the s4x6 print layout, overcoat "not used" printed as the default (Glossy = 0)
        Assert.Equal(["P6", "# qty=1 media_size=3 overcoat=0 cutter=0", "1844 1240"], File.ReadLines(page.FullName).Take(3));
    }

    [Fact]
    public void A_job_for_a_size_no_printer_has_fails()
    {
        using var provider = Provider();
        var litePrint = provider.GetRequiredService<ILitePrintService>();
        litePrint.GetPrintSizes();
        var job = new PrintJobModel { Id = "8x10", PrintSize = "s8x10", ImageFilename = "none.jpg" };

        litePrint.Print(job);
        litePrint.StartPrinting();

        Assert.Equal(ImageStatus.Failed, job.Status);
        Assert.False(litePrint.IsPrinting());
    }

    [Fact]
    public void A_job_is_sent_when_the_icm_configuration_file_is_missing()
    {
        var res = Unpack();
        File.Delete(Path.Combine(res, "Res", "ICM", "IcmConfigurations.json"));
        using var provider = Provider(res);
        var litePrint = provider.GetRequiredService<ILitePrintService>();
        litePrint.GetPrintSizes();
        var photo = Path.Combine(res, "photo.jpg");
        using (var image = provider.GetRequiredService<IImageFactory>().Create(600, 400))
        {
            image.SaveAsJpeg(photo);
        }

        var job = new PrintJobModel { Id = "no-icm", PrintSize = "s4x6", ImageFilename = photo };
        litePrint.Print(job);
        litePrint.StartPrinting();

        Assert.Equal(ImageStatus.NotifyJobCompleted, job.Status);
    }

    [Fact]
    public void A_portrait_border_is_turned_to_fit_a_landscape_image()
    {
        using var provider = Provider();
        var factory = provider.GetRequiredService<IImageFactory>();
        // a 200x300 portrait border: an opaque black band 30 px high at its top, clear below
        var pixels = new byte[200 * 300 * 4];
        for (int i = 0; i < 200 * 30; i++)
        {
            pixels[i * 4 + 3] = 255;
        }

        var border = Path.Combine(Res, "portrait-border.png");
        using (var template = factory.Create(pixels, 200, 300, PixelFormat.Bgra))
        {
            template.SaveAsPng(border);
        }

        using var image = factory.Create(300, 200); // white, landscape, the border's size swapped
        provider.GetRequiredService<IImageService>().AddBorder(image, border, 0);

        // turned a quarter clockwise, the band runs down the right side; stretched, it would lie across the top
        var rgb = image.GetImageData(PixelFormat.Rgb);
        Assert.Equal((255, 0), (rgb[(5 * 300 + 150) * 3], rgb[(100 * 300 + 295) * 3]));
    }
}
