using System.Globalization;

namespace HotFolderPrint.Application.Localization;

internal sealed class UpdateApplicationCultureCommandHandler : IRequestHandler<UpdateApplicationCultureCommand>
{
    public Task Handle(UpdateApplicationCultureCommand request, CancellationToken cancellationToken)
    {
        CultureInfo.DefaultThreadCurrentCulture = request.Culture;
        CultureInfo.DefaultThreadCurrentUICulture = request.Culture;
        CultureInfo.CurrentCulture = request.Culture;
        CultureInfo.CurrentUICulture = request.Culture;
        return Task.CompletedTask;
    }
}
