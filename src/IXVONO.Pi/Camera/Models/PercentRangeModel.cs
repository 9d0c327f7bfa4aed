/*
 * Keeps a numeric option between Min and Max together with its position as a percentage of that
 * range. Setting either Percent or Value updates the other, and Command renders the current Value
 * as "--name value".
 */
using System;

namespace IXVONO.Pi.Camera.Models
{
    public class PercentRangeModel
    {
        private double percent = 0;
        private double currentValue;

        /// <summary>
        /// Min, Max and RoundDigits are assigned before Percent because its setter reads them. For
        /// brightness -1..1 with default 0, Percent becomes 50 and Value 0.
        /// </summary>
        public PercentRangeModel(string name, double min, double max, double defaultValue, int roundDigits = 2)
        {
            Name = name;
            Min = min;
            Max = max;
            DefaultValue = defaultValue;
            RoundDigits = roundDigits;
            Percent = ((defaultValue - min) / (max - min)) * 100.0;
        }

        public double Percent
        {
            get => percent;
            set
            {
                if (value > 100 || value < 0) throw new ArgumentOutOfRangeException("percent");
                percent = value;
                // Maps the percent back into the range and rounds to RoundDigits, e.g. 25% of 0..2
                // gives 0.5.
                currentValue = Math.Round((percent / 100.0) * (Max - Min) + Min, RoundDigits);
            }
        }

        public double Value
        {
            get => currentValue;
            set
            {
                if (value > Max || value < Min) throw new ArgumentOutOfRangeException("current value");
                currentValue = value;
                // Value keeps full precision, but Percent is rounded to a whole number with
                // midpoint-to-even. For example, 1.25 on 0..2 gives 62.5, which rounds to 62, and
                // 62% maps back to 1.24.
                percent = GetPercentValue(currentValue);
            }
        }

        public string Name { get; }
        public double Min { get; }
        public double Max { get; }
        public double DefaultValue { get; }
        public int RoundDigits { get; }

        public string Command { get => $"--{Name} {Value}"; }

        public override string ToString() => $"{Name}: {Percent}% {Command}";

        public double GetPercentValue(double value) => Math.Round((value - Min) / (Max - Min) * 100, 0);
    }
}
