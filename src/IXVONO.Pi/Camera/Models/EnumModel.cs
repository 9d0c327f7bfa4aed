/*
 * Wraps one camera option whose value must be a defined member of TEnum, stored as its int value,
 * and renders it as a command-line option.
 */
using System;

namespace IXVONO.Pi.Camera.Models
{
    public class EnumModel<TEnum>
    {
        private readonly bool useEnumName;
        private int currentValue;

        /// <summary>
        /// Both the constructor and the Value setter use Enum.IsDefined to reject any int that
        /// names no member of TEnum, throwing ArgumentException.
        /// </summary>
        public EnumModel(string name, int defaultValue, bool useEnumName = true)
        {
            if (!Enum.IsDefined(typeof(TEnum), defaultValue)) throw new ArgumentException("defaultValue");
            Name = name;
            DefaultValue = defaultValue;
            this.useEnumName = useEnumName;
            Value = defaultValue;
        }

        public int Value
        {
            get => currentValue;
            set
            {
                if (!Enum.IsDefined(typeof(TEnum), value)) throw new ArgumentException("value");
                currentValue = value;
            }
        }

        public string Name { get; }
        public int DefaultValue { get; }

        /// <summary>
        /// With useEnumName, the option uses the lowercased member name, e.g. Awbs value 3 gives
        /// "--awb tungsten". Without it, the option uses the raw number, e.g. Shutters.OneOver4000
        /// under the name "shutter" gives "--shutter 250".
        /// </summary>
        public string Command
        {
            get
            {
                if (useEnumName)
                {
                    return "--" + Name + " " + Enum.GetName(typeof(TEnum), Value).ToLower();
                }
                else
                    return $"--{Name} {Value}";
            }
        }
        
        public override string ToString() => $"{Name}: {DefaultValue} {Command}";
    }
}
