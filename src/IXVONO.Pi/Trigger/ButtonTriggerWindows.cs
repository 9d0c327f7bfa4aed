using Microsoft.Extensions.Logging;

namespace IXVONO.Pi.Trigger;

/// <summary>
/// Holds button settings but has no input source. The Triggered event is never raised in this
/// class, and Dispose releases nothing.
/// </summary>
public class ButtonTriggerWindows : ITrigger, IDisposable
{
    private readonly ILogger<ButtonTriggerWindows> logger;
    private ButtonTriggerSettings settings;

    // Exposes a Triggered event.
    public event EventHandler Triggered;

    public ButtonTriggerWindows(ILogger<ButtonTriggerWindows> logger)
    {
        this.logger = logger;
    }

    public void Initialize(ButtonTriggerSettings settings)
    {
        if(settings == null)
            throw new ArgumentNullException(nameof(settings));
        this.settings = settings;
        logger.LogInformation($"ButtonTrigger.Gpio {settings.GpioPin} DebounceDelay {settings.DebounceDelay}");
    }

    /// <summary>
    /// Ignored until Initialize has stored settings; afterwards it changes the caller's settings
    /// object.
    /// </summary>
    public void UpdateDebounce(int delay)
    {
        if (this.settings != null)
        {
            this.settings.DebounceDelay = delay;
        }
    }

    public void Dispose()
    {

    }


}
