/*
 * Watches a GPIO pin for falling edges and raises Triggered when an edge comes more than
 * DebounceDelay milliseconds after the last accepted one. Initialize must run first, because it
 * opens the pin and registers the callback. Dispose closes the pin only if Initialize stored
 * settings.
 */
using Microsoft.Extensions.Logging;
using System.Device.Gpio;

namespace IXVONO.Pi.Trigger;

public class ButtonTriggerLinux : ITrigger, IDisposable
{
    private readonly ILogger<ButtonTriggerLinux> logger;
    private readonly GpioController gpio;
    private ButtonTriggerSettings settings;

    // Exposes a Triggered event.
    public event EventHandler Triggered;
    /// <summary>
    /// Static, so callbacks from every instance are serialized on one lock.
    /// </summary>
    private static object lockObj = new Object();
    /// <summary>
    /// Measured from construction, so an edge within DebounceDelay of creation is dropped.
    /// </summary>
    private DateTime lastInterrupt = DateTime.Now;
    private int count = 0;

    public ButtonTriggerLinux(ILogger<ButtonTriggerLinux> logger)
    {
        this.logger = logger;
        this.gpio = new GpioController();
        if (this.gpio == null)
            throw new Exception("There is no GPIO controller on this device.");
    }

    public void Initialize(ButtonTriggerSettings settings)
    {
        if(settings == null)
            throw new ArgumentNullException(nameof(settings));
        this.settings = settings;
        logger.LogInformation($"ButtonTrigger.Gpio {settings.GpioPin} DebounceDelay {settings.DebounceDelay}");

        // Open the pin and register for the events.
        gpio.OpenPin(settings.GpioPin, PinMode.InputPullUp, PinValue.High);
        gpio.RegisterCallbackForPinValueChangedEvent(settings.GpioPin, PinEventTypes.Falling, OnButtonPress);

    }
    /// <summary>
    /// Changes the object given to Initialize, so the caller's settings instance sees the new
    /// delay; before Initialize it does nothing.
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
        if (settings != null)
            gpio.ClosePin(settings.GpioPin);
        gpio.Dispose();
    }

    private void OnButtonPress(object sender, PinValueChangedEventArgs args)
    {
        lock (lockObj)
        {
            count++;
            var time = DateTime.Now;
            var milliseconds = time.Subtract(this.lastInterrupt).TotalMilliseconds;
            logger.LogInformation($"ButtonTrigger: {count} Seconds: {milliseconds} Pin: {args.PinNumber} ChangeType: {args.ChangeType}");

            // Massage
            var deltaTime = time.Subtract(this.lastInterrupt).TotalMilliseconds;
            // Only accepted edges move lastInterrupt: with a delay of 200, after an accepted edge
            // at 0 ms, an edge at 150 ms is dropped and one at 250 ms triggers; if settings is
            // null, the lifted comparison is false and nothing triggers.
            if (deltaTime > this.settings?.DebounceDelay)
            {
                logger.LogInformation($"Triggered {count}");
                this.lastInterrupt = time;
                // Handlers run on the callback thread while the lock is held.
                Triggered?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                logger.LogDebug($"!!!!!!!!!!!!!!!!!!!!!!Debounce too short - not taking");
            }

        }
    }

}
