/*
 * MediatR request with no result wrapping the print whose metrics record is to be stored.
 */
using MediatR;

namespace HotFolderPrint.Application.Metrics.UseCases.Add;

public sealed class AddRecordCommand: IRequest
{
    public Application.Print.PrintModel Print { get; }

    public AddRecordCommand(Application.Print.PrintModel printModel)
    {
        Print = printModel;
    }
}
