/*
 * Controls LED lighting through one hardware PWM channel and signals that the software is running
 * on a GPIO pin. Callers apply LightingSettings with UpdateLightingSettings, then call
 * TurnOnForCapture for each countdown second, TurnOnForSession or TurnOff. Both turn-on methods
 * first check Enabled and the schedule for the current local day and time. SetBrightness is the
 * only method here that writes the duty cycle, and it inverts the value for the MiniPuck driver.
 */
using System.Device.Gpio;
using Microsoft.Extensions.Logging;
using System.Device.Pwm;
using Microsoft.Extensions.Logging.Abstractions;

namespace IXVONO.Pi.Lighting
{
    public class LightingControllerLinux : ILighting, IDisposable
    {
        private readonly ILogger<LightingControllerLinux> logger;
        private readonly PwmChannel pwm;
        private readonly GpioController controller;
        LightingSettings lightingSettings = new LightingSettings();

        public LightingControllerLinux(ILogger<LightingControllerLinux> logger)
        {
            this.logger = logger;

            // https://github.com/raspberrypi/documentation/blob/develop/documentation/asciidoc/computers/raspberry-pi/gpio-pwm.adoc#hardware-pwm-channels

            // Chip: pwmchip0
            // Channel: 0 (GPIO 18/physical pin 12),
            // Frequency: 5000 Hz,
            // Duty is 100%.

            pwm = PwmChannel.Create(0, 0, 5000, 1.0);

            // Started at full duty; the following SetBrightness(0.0) runs with default settings
            // (FlexBlock), so the duty drops to 0.
            pwm.Start();

            // Make sure our lights are off if they are running for some reason.
            SetBrightness(0.0);

            controller = new GpioController();

            // The pin number comes from the settings held at this point, 25 by default; it stays
            // high while the controller lives and goes low in Shutdown and Dispose.
            controller.OpenPin(lightingSettings.SoftwareRunningPin, PinMode.Output);
            controller.Write(lightingSettings.SoftwareRunningPin, PinValue.High);
        }

        public void UpdateLightingSettings(LightingSettings settings)
        {
            logger.LogInformation("Updating lighting");
            lightingSettings = settings;
            // A disabled setup goes straight to SetBrightness(0.0) because TurnOff returns early
            // when Enabled is false; an enabled one goes to its LightingAmountOff level.
            if (!lightingSettings.Enabled)
                SetBrightness(0.0);
            else
                TurnOff();
        }

        /// <summary>
        /// Turn on lights for five seconds with brightness decreasing over time
        /// </summary>
        public void TurnOnForCapture(int countDownSecond)
        {
            if (CanITurnOnTheLightsDay() is false)
                return;

            // Each countdown value from 5 to 0 picks its own amount, for example 3 selects
            // LightingAmountSecond3; any other value changes nothing.
            if (countDownSecond == 5)
                SetBrightness(lightingSettings.LightingAmountSecond5);

            if (countDownSecond == 4)
                SetBrightness(lightingSettings.LightingAmountSecond4);

            if (countDownSecond == 3)
                SetBrightness(lightingSettings.LightingAmountSecond3);

            if (countDownSecond == 2)
                SetBrightness(lightingSettings.LightingAmountSecond2);

            if (countDownSecond == 1)
                SetBrightness(lightingSettings.LightingAmountSecond1);

            if (countDownSecond == 0)
                SetBrightness(lightingSettings.LightingAmountSecond0);
        }

        /// <summary>
        /// Turns on lights without changing the brightness over time
        /// </summary>
        public void TurnOnForSession()
        {
            if (CanITurnOnTheLightsDay() is false)
                return;
            SetBrightness(lightingSettings.LightingAmountLiveView);
        }

        /// <summary>
        /// Turns off the lights
        /// </summary>
        public void TurnOff()
        {
            if (!lightingSettings.Enabled)
                return;
            // Uses the configured off level, which need not be zero.
            SetBrightness(lightingSettings.LightingAmountOff);
        }

        public void Shutdown()
        {
            SetBrightness(0.0);
            // Lights go to 0 before the PWM channel is stopped and disposed, and the running pin
            // goes low afterwards.
            pwm.Stop();
            pwm.Dispose();
            controller.Write(lightingSettings.SoftwareRunningPin, PinValue.Low);
            controller.Dispose();
        }

        // Two LED Drivers are currently supported with two different voltages.  Using inverted logic here to light up by map
        // amount to how these two driers work.
        public void SetBrightness(double amount)
        {
            // Clamps to 0..1 and rounds to two places, so 1.234 becomes 1 and 0.456 becomes 0.46.
            double brightness = Math.Round(Math.Clamp(amount,0,1),2);
            // Only the exact, case-sensitive text "MiniPuck" inverts: 0.3 gives a duty of 0.7
            // there, while FlexBlock or any other text gives 0.3.
            if (lightingSettings.LedDriver.Equals("MiniPuck"))
            {
                logger.LogInformation($"MiniPuck: {brightness}");
                pwm.DutyCycle = 1.0-brightness;
            }
            else
            {
                logger.LogInformation($"FlexBlock: {brightness}");
                pwm.DutyCycle = brightness;
            }
        }

        private bool CanITurnOnTheLightsDay()
        {
            if (lightingSettings.Enabled is false)
                return false;

            // Uses local time, so both the weekday and the schedule window follow the device's
            // time zone.
            var current = DateTime.Now;
            logger.LogInformation($"Checking for day and time of day to allow lighting {current}");
            var day = current.DayOfWeek;

            switch (day)
            {
                case DayOfWeek.Monday:
                    return CanITurnOnTheLightsTime(lightingSettings.LightingMondayStart, lightingSettings.LightingMondayEnd);
                case DayOfWeek.Tuesday:
                    return CanITurnOnTheLightsTime(lightingSettings.LightingTuesdayStart, lightingSettings.LightingTuesdayEnd);
                case DayOfWeek.Wednesday:
                    return CanITurnOnTheLightsTime(lightingSettings.LightingWednesdayStart, lightingSettings.LightingWednesdayEnd);
                case DayOfWeek.Thursday:
                    return CanITurnOnTheLightsTime(lightingSettings.LightingThursdayStart, lightingSettings.LightingThursdayEnd);
                case DayOfWeek.Friday:
                    return CanITurnOnTheLightsTime(lightingSettings.LightingFridayStart, lightingSettings.LightingFridayEnd);
                case DayOfWeek.Saturday:
                    return CanITurnOnTheLightsTime(lightingSettings.LightingSaturdayStart, lightingSettings.LightingSaturdayEnd);
                case DayOfWeek.Sunday:
                    return CanITurnOnTheLightsTime(lightingSettings.LightingSundayStart, lightingSettings.LightingSundayEnd);
            }

            // this should be impossible to get past the switch statement
            return false;
        }

        private bool CanITurnOnTheLightsTime(TimeSpan? start, TimeSpan? end)
        {
            // A day with either bound unset has no time limit.
            if (start is null || end is null)
                return true;

            var now = DateTime.Now.TimeOfDay;

            // Lighting is allowed only strictly between start and end: with 08:00 and 20:00, 12:00
            // passes while 08:00 and 20:00 are refused. A window whose end is earlier than its
            // start, such as 22:00 to 02:00, never passes.
            if (now >= end)
            {
                logger.LogWarning($"It is after closing {end}. Lights WILL NOT be used.");
                return false;
            }

            if (now <= start)
            {
                logger.LogWarning($"It is before opening {start}. Lights WILL NOT be used.");
                return false;
            }

            return true;
        }

        public void Dispose()
        {
            controller.Write(lightingSettings.SoftwareRunningPin, PinValue.Low);
            SetBrightness(0.0);
            pwm.Stop();
            pwm.Dispose();
            controller.Dispose();
        }

    }
}
