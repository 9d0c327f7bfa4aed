/*
 * Immutable description of one matte image: a name, a size label, an orientation and the file
 * location. All four are set once by the constructor and cannot be reassigned afterwards.
 */
using System;
using HotFolderPrint.Application.Common;

namespace HotFolderPrint.Application.PartialMattes
{
    public sealed class PartialMatte
    {
        public string Name { get; }

        public string Size { get; }

        public ImageOrientation Orientation { get; }

        public Uri FilePath { get; }

        public PartialMatte(string name, string size, ImageOrientation orientation, Uri filePath)
        {
            Name = name;
            Size = size;
            Orientation = orientation;
            FilePath = filePath;
        }
    }
}
