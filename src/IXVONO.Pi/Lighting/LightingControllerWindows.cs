using Microsoft.Extensions.Logging;

namespace IXVONO.Pi.Lighting
{
    /// <summary>
    /// Keeps the latest settings but drives no hardware, and every lighting call returns without
    /// effect.
    /// </summary>
    public class LightingControllerWindows(ILogger<LightingControllerWindows> logger) : ILighting, IDisposable
    {
        LightingSettings lightingSettings = new LightingSettings();

        public void UpdateLightingSettings(LightingSettings settings)
        {
            logger.LogInformation("Updating lighting");
            // The settings are stored only, and nothing in this class reads them back.
            lightingSettings = settings;
        }

        /// <summary>
        /// Turn on lights for five seconds with brightness decreasing over time
        /// </summary>
        public void TurnOnForCapture(int countDownSecond)
        {
        }

        /// <summary>
        /// Turns on lights without changing the brightness over time
        /// </summary>
        public void TurnOnForSession()
        {
        }

        public void SetBrightness(double amount)
        {
        }

        public void TurnOff()
        {
        }

        public void Shutdown()
        {
        }

        public void Dispose()
        {
        }
    }
}
