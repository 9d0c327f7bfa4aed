/*
 * Named numeric option with a default and bounds, rendered as "--name value", e.g. "--quality 85".
 * Value is stored as given and is not compared with Min or Max here.
 */
namespace IXVONO.Pi.Camera.Models
{
    public class RangeModel
    {
        public RangeModel(string name, double min, double max, double defaultValue)
        {
            Name = name;
            Min = min;
            Max = max;
            DefaultValue = defaultValue;
            Value = defaultValue;
        }

        public string Name { get; }
        public double Value { get; set; }
        public double DefaultValue { get; }
        public double Min { get; }
        public double Max { get; }

        public string Command { get => $"--{Name} {Value}"; }

        public override string ToString() => Command;
    }
}
