/*
 * Button trigger that raises Triggered, configured by settings and with an adjustable debounce.
 */
using System;

namespace IXVONO.Pi.Trigger
{
    public interface ITrigger
    {
        event EventHandler Triggered;

        void Initialize(ButtonTriggerSettings settings);

        void UpdateDebounce(int delay);
    }
}
