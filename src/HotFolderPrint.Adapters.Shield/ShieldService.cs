/*
 * Turns update notices from the Shield client into an observable stream and installs updates. The
 * constructor forwards each UpdateAvailableEvent into a replay subject. InitializeAsync connects
 * and then pushes the result of an initial check. UpdateApplicationAsync checks again, starts
 * msiexec on the returned installer and closes the application. Dispose detaches from the client
 * and completes the stream.
 */
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using Shield.Client.Api;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using HotFolderPrint.Application.Update;
using HotFolderPrint.Application.LifeCycles;

namespace HotFolderPrint.Adapters.Shield;

public class ShieldService : IUpdateService, IDisposable
{
    private readonly IDisposable? subscription;

    /// <summary>
    /// A default ReplaySubject keeps every update, so a subscriber that arrives late still receives
    /// all the earlier ones.
    /// </summary>
    private readonly ReplaySubject<UpdateDto> updateObservable = new();
    private readonly IApplicationService _appService;
    private readonly IShieldClientApi _shield;
    private readonly ILogger<ShieldService> _logger;

    public ShieldService(IShieldClientApi shield, IApplicationService appService, ILogger<ShieldService> logger)
    {
        _shield = shield;
        _logger = logger;
        _appService = appService;

        // observable for shied event
        subscription = Observable.FromEventPattern<EventHandler<UpdateDto>, UpdateDto>(
                h => _shield.UpdateAvailableEvent += h,
                h => _shield.UpdateAvailableEvent -= h)
            .Select(evt => evt.EventArgs)
            .Subscribe(update => updateObservable.OnNext(update));
    }

    public async Task InitializeAsync()
    {
        // Connect is awaited before the check. A null result means there is no update, and nothing
        // is emitted.
        await _shield.Connect();
        var updateDto = await _shield.CheckForUpdate();
        if (updateDto != null)
        {
            updateObservable.OnNext(updateDto);
        }
    }

    public IObservable<UpdateDto> UpdateObservable() =>
        updateObservable?.AsObservable() ?? throw new NullReferenceException("updateObservable was not instantiated");

    public async Task UpdateApplicationAsync()
    {
        try
        {
            // This fetches fresh update data. If there is none, it returns without closing the
            // application.
            var updateDto = await _shield.CheckForUpdate();
            if (updateDto == null)
            {
                _logger.LogError("Started update process, but UpdateDTO was null.");
                return;
            }

            var appFolder = new FileInfo(AppDomain.CurrentDomain.BaseDirectory);
            // For version 2.1.0 the log goes to <BaseDirectory>/Logs/Install_2.1.0.log.
            var logFilePath = new FileInfo(Path.Combine(appFolder.FullName, $"./Logs/Install_{updateDto.Version}.log"));
            var process = new Process
            {
                StartInfo =
                {
                    FileName = @"C:\Windows\system32\msiexec.exe",
                    ArgumentList = { "/i", updateDto.InstallCommandWindows, "/passive", "/l*v", logFilePath.FullName },
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Minimized
                }
            };
            // The process is not awaited: msiexec runs passively with a verbose log while the
            // application closes next.
            process.Start();
        }
        catch (Exception ex)
        {
            // Any failure before the start returns early, so the application stays open.
            _logger.LogError("Exception while starting update process.");
            _logger.LogError(ex, "{Message}", ex.Message);
            return;
        }
        // Close application
        try
        {
            _appService.CloseApplication();
        }
        catch (Exception) { }
    }

    public void Dispose()
    {
        // registered as ShieldService and as IUpdateService: the container disposes it twice
        if (updateObservable.IsDisposed) return;
        // Detaching the event first stops new updates from arriving after OnCompleted.
        subscription?.Dispose();
        updateObservable.OnCompleted();
        updateObservable.Dispose();
        GC.SuppressFinalize(this);
    }
}
