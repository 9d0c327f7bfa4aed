/*
 * Holds no data, only string constants for three template orientations.
 */
namespace HotFolderPrint.Web.Common.Models;

public sealed class Template
{
    public sealed class Orientations
    {
        public const string Landscape = "LANDSCAPE";
        public const string Portrait = "PORTRAIT";
        public const string Square = "SQUARE";
    }
}
