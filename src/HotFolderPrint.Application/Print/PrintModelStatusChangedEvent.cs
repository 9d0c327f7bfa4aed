/*
 * Notification carrying the print model whose status changed, published through MediatR to its
 * handlers.
 */
using MediatR;

namespace HotFolderPrint.Application.Print
{
    public sealed class PrintModelStatusChangedEvent : INotification
    {
        public PrintModel PrintModel { get; }

        public PrintModelStatusChangedEvent(PrintModel printModel)
        {
            PrintModel = printModel;
        }
    }
}
