/*
 * Treats each exit of an external process as a button press: on Linux it runs button_click.py from
 * the current directory under python3, and elsewhere it opens notepad.exe. Initialize starts the
 * first process. Each Exited callback disposes the process, applies the debounce, may raise
 * Triggered, and then starts the next process, so watching continues in a loop.
 */
using System.Diagnostics;
using Microsoft.Extensions.Logging;


namespace IXVONO.Pi.Trigger;

public class ButtonTriggerPy : ITrigger
{
    private readonly ILogger<ButtonTriggerPy> logger;

    public event EventHandler Triggered;
    private DateTime lastInterrupt = DateTime.Now;
    /// <summary>
    /// The default instance lets UpdateDebounce work before Initialize; its DebounceDelay of 0 lets
    /// any positive gap trigger.
    /// </summary>
    private ButtonTriggerSettings settings = new ButtonTriggerSettings();
    public string ProcessFile => "notepad";

    public ButtonTriggerPy(ILogger<ButtonTriggerPy> logger)
    {
        this.logger = logger;
    }

    public void Initialize(ButtonTriggerSettings settings)
    {
        if (settings == null)
            throw new ArgumentNullException(nameof(settings));
        this.settings = settings;
        logger.LogInformation($"ButtonTrigger.Gpio {settings.GpioPin} DebounceDelay {settings.DebounceDelay}");

        StartProcess();
    }

    public void UpdateDebounce(int delay)
    {
        this.settings.DebounceDelay = delay;
    }

    private void P_Exited(object sender, EventArgs e)
    {
        logger.LogInformation("Process Ended");
        ((Process)sender).Dispose();
        var time = DateTime.Now;

        // Massage
        var deltaTime = time.Subtract(this.lastInterrupt).TotalMilliseconds;
        // With a delay of 500, exits 300 ms apart are ignored, but a restart still follows.
        if (deltaTime > this.settings?.DebounceDelay)
        {
            logger.LogInformation("Triggered");
            this.lastInterrupt = time;
            Triggered?.Invoke(this, EventArgs.Empty);
        }


        StartProcess();
    }

    private void StartProcess()
    {
        if (OperatingSystem.IsLinux())
        {
            var path = System.IO.Directory.GetCurrentDirectory();
            Process p = new Process();
            p.StartInfo.FileName = "python3";
            p.StartInfo.Arguments = path + "/button_click.py";
            p.StartInfo.UseShellExecute = false;
            // Without this, Exited is never raised and the loop would stop after the first
            // process.
            p.EnableRaisingEvents = true;
            p.Exited += P_Exited;
            p.Start();

        }
        else
        {
            Process p = new Process();
            p.StartInfo.FileName = "notepad.exe";
            p.StartInfo.Arguments = "";
            p.EnableRaisingEvents = true;
            p.Exited += P_Exited;
            p.Start();
        }
    }
}
