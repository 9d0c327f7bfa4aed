/*
 * Handles the StandupApplication request by running every registered startup task one at a time,
 * in the order SortByDependents returns them. It then reports the result to the initialization
 * service: StartupTasksComplete once all tasks succeed, or the exception message if any task
 * throws.
 */
using HotFolderPrint.Application;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.LifeCycles;
using HotFolderPrint.Maui.Initialization;

using MediatR;

using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;

namespace HotFolderPrint.Maui.LifeCycles;

public class StandupApplication : IRequest;

internal class StandupApplicationCommandHandler : IRequestHandler<StandupApplication> {
    private readonly IEnumerable<IStartupTask> _tasks;
    private readonly InitializationService _initialization;

    public StandupApplicationCommandHandler(IEnumerable<IStartupTask> tasks, InitializationService initialization) {
        _tasks = tasks;
        _initialization = initialization;
    }

    public async Task Handle(StandupApplication command, CancellationToken cancellationToken) {
        try {
            var tasksToRun = _tasks.SortByDependents();
            foreach (var task in tasksToRun) {
                await task.RunAsync();
            }
        } catch (Exception ex) {
            _initialization.InitializationErrorOccurred(ex.Message);
            return;
        }
        _initialization.StartupTasksComplete();
    }
}
