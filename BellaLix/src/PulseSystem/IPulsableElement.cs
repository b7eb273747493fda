using System.Collections.Generic;

namespace PulseSystem
{
    /// <summary>
    /// An element that pulses take effect on.
    /// </summary>
    public interface IPulsableElement
    {
        void ApplyPulses(List<Pulse> pulses);
    }
}
