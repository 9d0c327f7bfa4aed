/*
 * Orientations that border files are stored and looked up by.
 */
namespace HotFolderPrint.Application.Common
{
    public enum ImageOrientation
    {
        Portrait,
        Landscape,
        Square,
    }
}
