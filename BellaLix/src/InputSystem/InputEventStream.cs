using UnityEngine;

namespace InputSystem
{
    /// <summary>
    /// Turns key presses into input events: Escape raises a BackButtonInputEvent.
    /// </summary>
    public class InputEventStream : Singleton<InputEventStream>
    {
        public delegate void InputEventRaised(InputEvent inputEvent, object sender);

        public event InputEventRaised OnRaised;

        protected void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                var handler = OnRaised;
                if (handler != null) handler(new BackButtonInputEvent(), this);
            }
        }
    }
}
