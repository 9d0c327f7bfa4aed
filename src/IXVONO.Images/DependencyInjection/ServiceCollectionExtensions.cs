using IXVONO.Images.ImageMagick;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace IXVONO.Images.DependencyInjection
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddIxvonoImages(this IServiceCollection services, ImageWrapper wrapper, ServiceLifetime lifetime)
        {
#if IMAGESHARP
            if (wrapper == ImageWrapper.ImageSharp)
            {
                services.TryAdd(new ServiceDescriptor(typeof(IImageFactory), typeof(ImageSharpImageFactory), lifetime));
                services.TryAdd(new ServiceDescriptor(typeof(IImageInfoService), typeof(ImageSharpImageInfoService), lifetime));
            }
            else
#endif
            if (wrapper == ImageWrapper.ImageMagick)
            {
                services.TryAdd(new ServiceDescriptor(typeof(IImageFactory), typeof(ImageMagickImageFactory), lifetime));
                services.TryAdd(new ServiceDescriptor(typeof(IImageInfoService), typeof(ImageMagickImageInfoService), lifetime));
            }
            else
            {
                throw new ArgumentException("Unsupported ImageWrapper");
            }

            return services;
        }
    }
}
