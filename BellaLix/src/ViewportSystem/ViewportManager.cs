/*
 * Keeps the main camera's position and rotation, writing each value to Camera.main whenever it is
 * set. The getters return the stored values, not the camera's, so a change made to the camera
 * elsewhere is not seen here. Defaults come from config in Awake, and ResetView applies them.
 */
using ConfigSystem;
using UnityEngine;

namespace ViewportSystem
{
    /// <summary>
    /// Places the main camera: position, and rotation as Euler angles; ResetView returns to the
    /// configured defaults.
    /// </summary>
    public class ViewportManager : Singleton<ViewportManager>
    {
        protected Vector3 _position;
        protected Vector3 _rotation;
        protected Vector3 _defaultPosition;
        protected Vector3 _defaultRotation;

        public Vector3 position
        {
            get { return _position; }
            set
            {
                _position = value;
                Camera.main.transform.position = value;
            }
        }

        public Vector3 rotation
        {
            get { return _rotation; }
            set
            {
                _rotation = value;
                // Rotation is stored as Euler degrees and turned into a quaternion only for the
                // camera. For example, (30, 0, 0) tilts the camera 30 degrees about X.
                Camera.main.transform.rotation = Quaternion.Euler(value);
            }
        }

        public void ResetView()
        {
            position = _defaultPosition;
            rotation = _defaultRotation;
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            ApplyConfig();
        }

        protected override void ApplyConfig()
        {
            base.ApplyConfig();

            // By default the camera sits 10 units back on Z with no rotation. Awake only reads
            // these values; the camera moves to them only when ResetView runs.
            _defaultPosition = ConfigManager.instance.Vector3("viewport.position", new Vector3(0f, 0f, -10f));
            _defaultRotation = ConfigManager.instance.Vector3("viewport.rotation", Vector3.zero);
        }
    }
}
