namespace IXVONO.Pi.Trigger;

/// <summary>
/// Holds button trigger options; no value is range-checked when assigned.
/// </summary>
public class ButtonTriggerSettings
{
    // Signal true to enable button trigger code
    public bool Enabled { get; set; }
    // Amount of time to wait between triggers
    public int DebounceDelay  { get; set; }
    // GPIO pin to monitor
    public int GpioPin { get; set; }
}
