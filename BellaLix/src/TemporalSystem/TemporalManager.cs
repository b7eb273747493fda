/*
 * Keeps the day and night progress in two fields; each property setter stores its value and then
 * raises OnTimeChanged, even when the value is unchanged, so listeners reread both scales.
 */
namespace TemporalSystem
{
    /// <summary>
    /// How far the day and the night have come (0 to 1 each); setting either raises OnTimeChanged.
    /// </summary>
    public class TemporalManager : Singleton<TemporalManager>
    {
        public delegate void TimeChanged();

        public event TimeChanged OnTimeChanged;

        protected float _dayScale;
        protected float _nightScale;

        public float dayScale
        {
            get { return _dayScale; }
            set
            {
                _dayScale = value;
                RaiseTimeChanged();
            }
        }

        public float nightScale
        {
            get { return _nightScale; }
            set
            {
                _nightScale = value;
                RaiseTimeChanged();
            }
        }

        protected void RaiseTimeChanged()
        {
            // The local copy keeps the null check and the call on the same delegate.
            var handler = OnTimeChanged;
            if (handler != null) handler();
        }
    }
}
