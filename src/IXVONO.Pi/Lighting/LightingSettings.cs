/*
 * Holds the lighting configuration that LightingControllerLinux reads. It covers brightness
 * amounts for each lighting state, whether lighting is on at all, which LED driver is wired, and
 * the GPIO pin that signals the software is running. It also holds an optional start and end time
 * of day for each weekday. The class only stores values; clamping and schedule checks happen in
 * the controller.
 */
namespace IXVONO.Pi.Lighting
{
    public class LightingSettings
    {
        /// <summary>
        /// Amounts are fractions of full brightness; SetBrightness clamps them to 0..1, so 1.5 acts
        /// as 1. TurnOff applies Off and TurnOnForSession applies LiveView; all amounts default to
        /// 0.
        /// </summary>
        public double LightingAmountOff { get; set; }
        public double LightingAmountLiveView { get; set; }
        /// <summary>
        /// Used by TurnOnForCapture for countdown seconds 5 down to 0 respectively.
        /// </summary>
        public double LightingAmountSecond5 { get; set; }
        public double LightingAmountSecond4 { get; set; }
        public double LightingAmountSecond3 { get; set; }
        public double LightingAmountSecond2 { get; set; }
        public double LightingAmountSecond1 { get; set; }
        public double LightingAmountSecond0 { get; set; }

        /// <summary>
        /// False by default, so lights stay off until enabled settings are applied.
        /// </summary>
        public bool Enabled { get; set; } = false;

        /// <summary>
        /// Only "MiniPuck", matched exactly, inverts the duty cycle; any other value drives it
        /// directly.
        /// </summary>
        public string LedDriver { get; set; } = "FlexBlock";

        /// <summary>
        /// GPIO pin driven high while the lighting controller runs and low when it shuts down.
        /// </summary>
        public int SoftwareRunningPin { get; set; } = 25;

        /// <summary>
        /// Null means no time limit for that day; otherwise the controller allows lighting only
        /// strictly between that day's start and end times of day.
        /// </summary>
        TimeSpan? lightingMondayStart = default;
        TimeSpan? lightingMondayEnd = default;

        TimeSpan? lightingTuesdayStart = default;
        TimeSpan? lightingTuesdayEnd = default;

        TimeSpan? lightingWednesdayStart = default;
        TimeSpan? lightingWednesdayEnd = default;

        TimeSpan? lightingThursdayStart = default;
        TimeSpan? lightingThursdayEnd = default;

        TimeSpan? lightingFridayStart = default;
        TimeSpan? lightingFridayEnd = default;

        TimeSpan? lightingSaturdayStart = default;
        TimeSpan? lightingSaturdayEnd = default;

        TimeSpan? lightingSundayStart = default;
        TimeSpan? lightingSundayEnd = default;

        public TimeSpan? LightingMondayStart
        {
            get => lightingMondayStart;
            set => lightingMondayStart = value;
        }

        public TimeSpan? LightingMondayEnd
        {
            get => lightingMondayEnd;
            set => lightingMondayEnd = value;
        }

        public TimeSpan? LightingTuesdayStart
        {
            get => lightingTuesdayStart;
            set => lightingTuesdayStart = value;
        }

        public TimeSpan? LightingTuesdayEnd
        {
            get => lightingTuesdayEnd;
            set => lightingTuesdayEnd = value;
        }

        public TimeSpan? LightingWednesdayStart
        {
            get => lightingWednesdayStart;
            set => lightingWednesdayStart = value;
        }

        public TimeSpan? LightingWednesdayEnd
        {
            get => lightingWednesdayEnd;
            set => lightingWednesdayEnd = value;
        }

        public TimeSpan? LightingThursdayStart
        {
            get => lightingThursdayStart;
            set => lightingThursdayStart = value;
        }

        public TimeSpan? LightingThursdayEnd
        {
            get => lightingThursdayEnd;
            set => lightingThursdayEnd = value;
        }

        public TimeSpan? LightingFridayStart
        {
            get => lightingFridayStart;
            set => lightingFridayStart = value;
        }

        public TimeSpan? LightingFridayEnd
        {
            get => lightingFridayEnd;
            set => lightingFridayEnd = value;
        }

        public TimeSpan? LightingSaturdayStart
        {
            get => lightingSaturdayStart;
            set => lightingSaturdayStart = value;
        }

        public TimeSpan? LightingSaturdayEnd
        {
            get => lightingSaturdayEnd;
            set => lightingSaturdayEnd = value;
        }

        public TimeSpan? LightingSundayStart
        {
            get => lightingSundayStart;
            set => lightingSundayStart = value;
        }

        public TimeSpan? LightingSundayEnd
        {
            get => lightingSundayEnd;
            set => lightingSundayEnd = value;
        }
    }
}
