/*
 * Color-corrects or crops an image file into an IImage, and reads an image file's dimensions.
 * Cropping takes the print size as a string.
 */
using IXVONO.Images;
using HotFolderPrint.Application.Images;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Settings;

namespace HotFolderPrint.Application;

public interface IImageService
{
    Task<IImage> ColorCorrectImageAsync(string filePath, ColorSettings colorSettings);
    Task<IImage> CropImageAsync(string filename, string printSize);
    ImageDimensions GetImageDimensions(string filename);
}
