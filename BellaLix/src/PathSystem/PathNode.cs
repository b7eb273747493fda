using UnityEngine;

namespace PathSystem
{
    /// <summary>
    /// Pooled node of a path: its resource, its place on the path, its overlay and its size on
    /// screen.
    /// </summary>
    public class PathNode : PooledBehavior
    {
        protected float _radius = 1f;

        public PathNodeResource resource { get; set; }
        public int index { get; set; }
        public PathNodeOverlay overlay { get; set; }

        /// <summary>
        /// Radius in projection space (1 = half the screen height), from the camera's distance and
        /// field of view.
        /// </summary>
        public float projectionSpaceRadius
        {
            get
            {
                var camera = Camera.main;
                var distance = Vector3.Distance(camera.transform.position, transform.position);
                return _radius / (distance * Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2f));
            }
        }
    }
}
