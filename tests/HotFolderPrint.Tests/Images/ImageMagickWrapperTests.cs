using IXVONO.Images;
using IXVONO.Images.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace HotFolderPrint.Tests.Images;

public class ImageMagickWrapperTests
{
    private static ServiceProvider Provider() => new ServiceCollection()
        .AddSingleton(typeof(ILogger<>), typeof(NullLogger<>))
        .AddIxvonoImages(ImageWrapper.ImageMagick, ServiceLifetime.Singleton)
        .BuildServiceProvider();

    [Fact]
    public void Operations_change_the_image_in_place_and_clone_is_separate()
    {
        var factory = Provider().GetRequiredService<IImageFactory>();
        using var img = factory.Create(600, 400);

        img.Crop(new RectangleModel(100, 0, 300, 200));
        Assert.Equal((300, 200), (img.Width, img.Height));
        img.Rotate(90);
        Assert.Equal((200, 300), (img.Width, img.Height));
        using var copy = img.Clone();
        img.Resize(150);
        Assert.Equal((100, 150), (img.Width, img.Height));
        Assert.Equal((200, 300), (copy.Width, copy.Height));
        Assert.Equal(100 * 150 * 3, img.GetImageData(PixelFormat.Bgr24).Length);
    }

    [Fact]
    public void Raw_rgb_buffers_read_one_byte_per_channel()
    {
        var factory = Provider().GetRequiredService<IImageFactory>();
        byte[] rgb = [255, 0, 0, 0, 0, 255];
        byte[] rgba = [255, 0, 0, 255, 0, 128, 0, 255];

        using var img24 = factory.Create(rgb, 2, 1, PixelFormat.Rgb24);
        using var img32 = factory.Create(rgba, 2, 1, PixelFormat.Rgb32);

        Assert.Equal(rgb, img24.GetImageData(PixelFormat.Rgb24));
        Assert.Equal(rgba, img32.GetImageData(PixelFormat.Rgb32));
    }

    [Fact]
    public void Saved_image_reads_back_through_info_service_and_base64()
    {
        using var provider = Provider();
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
        using (var img = provider.GetRequiredService<IImageFactory>().Create(40, 20))
        {
            img.SaveAsPng(file);
            Assert.StartsWith("iVBOR", img.ToBase64String(ImageFormat.Png));
            Assert.StartsWith("/9j/", img.ToBase64String(ImageFormat.JPEG));
        }

        var info = provider.GetRequiredService<IImageInfoService>().GetImageInfo(file);
        File.Delete(file);

        Assert.Equal((40, 20, ImageFormat.Png, ImageColorSpace.Rgb), (info.Width, info.Height, info.ImageFormat, info.ColorSpace));
    }
}
