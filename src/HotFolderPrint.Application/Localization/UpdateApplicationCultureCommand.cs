/*
 * MediatR request with no result carrying the culture the application should switch to.
 */
using MediatR;
using System.Globalization;

namespace HotFolderPrint.Application.Localization;

public sealed class UpdateApplicationCultureCommand(CultureInfo culture) : IRequest
{
    public CultureInfo Culture { get; } = culture;
}
