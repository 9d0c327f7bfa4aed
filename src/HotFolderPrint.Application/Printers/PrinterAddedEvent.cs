/*
 * Notification published with a printer that has just been added.
 */
using MediatR;

namespace HotFolderPrint.Application.Printers;

public sealed class PrinterAddedEvent : INotification
{
	public Printer Printer { get; }

	public PrinterAddedEvent(Printer printer)
	{
		Printer = printer;
	}
}
