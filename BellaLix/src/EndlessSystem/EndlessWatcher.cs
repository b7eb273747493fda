namespace EndlessSystem
{
    /// <summary>
    /// Keeps a window [position - windowRadiusBehind, position + windowRadiusAhead) and, as the
    /// position moves, asks the generator on its object or a parent to create the window's new
    /// part and destroy the part left behind.
    /// </summary>
    public class EndlessWatcher : Behavior
    {
        public float windowRadiusBehind;
        public float windowRadiusAhead;
        protected float _position;
        protected bool _hasWindow;
        protected float _start;
        protected float _end;

        public float position
        {
            get { return _position; }
            set
            {
                _position = value;
                UpdateWindow();
            }
        }

        protected void UpdateWindow()
        {
            var generator = GetComponentInParent<IEndlessGenerator>();
            var start = _position - windowRadiusBehind;
            var end = _position + windowRadiusAhead;

            // The first window is created whole; later ones only add and remove their edges.
            if (!_hasWindow)
            {
                generator.CreateElementsInRange(start, end);
            }
            else
            {
                generator.CreateElementsInRange(_end, end);
                generator.DestroyElementsInRange(_start, start);
            }

            _hasWindow = true;
            _start = start;
            _end = end;
        }

        /// <summary>
        /// The owner has removed its elements, so the next position starts a whole new window.
        /// </summary>
        public void OnOwnerReclaim()
        {
            _hasWindow = false;
        }
    }
}
