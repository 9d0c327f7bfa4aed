/*
 * MediatR request carrying an ICM file's bytes and name, a type value, and the printer type whose
 * profile folder receives the file.
 */
using MediatR;

namespace HotFolderPrint.Application.FileSystem;

public sealed class CopyIcmFileCommand(
    string printerType,
    string fileName,
    string type,
    byte[] content) : IRequest
{
    public string PrinterType { get; } = printerType;
    public string FileName { get; } = fileName;
    public string Type { get; } = type;
    public byte[] Content { get; } = content;
}
