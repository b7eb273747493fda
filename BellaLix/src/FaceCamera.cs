/*
 * Each frame turns this object to match the main camera's forward and up directions, so it faces
 * the view plane rather than the camera's position.
 */
using UnityEngine;

namespace BellaLix
{
    public class FaceCamera : Behavior
    {
        public FaceCamera() { }

        protected void Update()
        {
            transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward,
                                Camera.main.transform.rotation * Vector3.up);
        }
    }
}
