/*
 * Handles the teardown request by awaiting each registered teardown task in turn, in the order the
 * container supplies them.
 */
using HotFolderPrint.Application;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.LifeCycles;

using MediatR;

using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Maui.LifeCycles;

public sealed class TeardownApplicationCommand : IRequest;

internal class TeardownApplicationCommandHandler : IRequestHandler<TeardownApplicationCommand> {
    private readonly IEnumerable<ITeardownTask> _tasks;

    public TeardownApplicationCommandHandler(IEnumerable<ITeardownTask> tasks) {
        _tasks = tasks;
    }
    public async Task Handle(TeardownApplicationCommand command, CancellationToken cancellationToken) {
        // There is no catch, so an exception from one task skips the remaining tasks and reaches
        // the sender.
        foreach (var task in _tasks) {
            await task.RunAsync();
        }
    }
}
