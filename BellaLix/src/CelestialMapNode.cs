using MapSystem;
using UnityEngine;

namespace BellaLix
{
    /// <summary>
    /// Map node of a galaxy, solar system or planet, with its size on screen.
    /// </summary>
    public class CelestialMapNode : MapNode
    {
        protected float _radius = 1f;

        public MapNodeResource resource { get; set; }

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
