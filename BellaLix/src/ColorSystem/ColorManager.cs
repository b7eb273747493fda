/*
 * Holds two scene and UI colours, both starting white. Any assignment, even of the same colour,
 * raises OnColorsChanged once so listeners can re-read both.
 */
using UnityEngine;

namespace ColorSystem
{
    /// <summary>
    /// The two primary colours of the scene and UI; setting either raises OnColorsChanged.
    /// </summary>
    public class ColorManager : Singleton<ColorManager>
    {
        public delegate void ColorsChanged();

        public event ColorsChanged OnColorsChanged;

        protected Color _primaryColor1 = Color.white;
        protected Color _primaryColor2 = Color.white;

        public Color primaryColor1
        {
            get { return _primaryColor1; }
            set
            {
                _primaryColor1 = value;
                RaiseColorsChanged();
            }
        }

        public Color primaryColor2
        {
            get { return _primaryColor2; }
            set
            {
                _primaryColor2 = value;
                RaiseColorsChanged();
            }
        }

        /// <summary>
        /// The handler is copied to a local, so the null check and the call act on the same
        /// delegate list.
        /// </summary>
        protected void RaiseColorsChanged()
        {
            var handler = OnColorsChanged;
            if (handler != null) handler();
        }
    }
}
