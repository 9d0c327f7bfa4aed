/*
 * Notification carrying the printer list after a change; it is handled by the app-state update and
 * by the status file writer.
 */
using MediatR;
using System.Collections.Generic;

namespace HotFolderPrint.Application.Printers.UseCases.PrinterStatusChanged;

public sealed class PrinterListChangedEvent : INotification
{
	public List<Printer> Printers { get; }

	public PrinterListChangedEvent(List<Printer> printers)
	{
		Printers = printers;
	}
}
