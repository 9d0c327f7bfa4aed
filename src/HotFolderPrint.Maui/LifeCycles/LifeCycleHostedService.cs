using HotFolderPrint.Application.Update;
using MediatR;
using Microsoft.Extensions.Hosting;

namespace HotFolderPrint.Maui.LifeCycles;

// The host's counterpart of the MAUI app's start and window close: registered before every other hosted
// service, so the start-up tasks have run before they start and the teardown tasks run after they stop.
internal sealed class LifeCycleHostedService(IMediator mediator, IUpdateService updateService) : IHostedService {
    public async Task StartAsync(CancellationToken cancellationToken)
    {
        await mediator.Send(new StandupApplication(), cancellationToken);
        await updateService.InitializeAsync();
    }

    public Task StopAsync(CancellationToken cancellationToken) => mediator.Send(new TeardownApplicationCommand(), CancellationToken.None);
}
