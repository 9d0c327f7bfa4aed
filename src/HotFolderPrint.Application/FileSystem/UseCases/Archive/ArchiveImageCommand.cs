/*
 * MediatR request returning a string: the print size that names the archive subfolder, plus the
 * front and optional back image paths.
 */
using MediatR;

namespace HotFolderPrint.Application.FileSystem.UseCases.Archive;

public sealed class ArchiveImageCommand : IRequest<string>
{
    public string PrintSize { get; }
    public string ImageFilenameFront { get; }

    public string ImageFilenameBack { get; }

    public ArchiveImageCommand(string printSize, string imageFilenameFront, string imageFilenameBack)
    {
        PrintSize = printSize;
        ImageFilenameFront = imageFilenameFront;
        ImageFilenameBack = imageFilenameBack;
    }
}
