/*
 * At startup, writes three configuration values to the information log: the HotFolderPrintWeb
 * service URI and the Shield app and environment ids.
 */
using HotFolderPrint.Application.LifeCycles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Maui.LifeCycles.StartupTasks;

sealed public class LogEnvironmentStartupTask : IStartupTask
{
    readonly ILogger<LogEnvironmentStartupTask> _logger;

    readonly IConfiguration _configuration;

    public LogEnvironmentStartupTask(ILogger<LogEnvironmentStartupTask> logger, IConfiguration configuraiton)
    {
        _logger = logger;
        _configuration = configuraiton;
    }
    public Task RunAsync()
    {
        // A missing key makes the indexer return null, which concatenates as empty text, so only
        // the label is logged.
        _logger.LogInformation("HotFolderPrintWeb: " + _configuration["HotFolderPrintWeb:ServiceUri"]);
        _logger.LogInformation("AppId: " + _configuration["Shield:AppId"]);
        _logger.LogInformation("AppEnvironmentId: " + _configuration["Shield:AppEnvId"]);
        return Task.CompletedTask;
    }
}
