/*
 * Spins this object about its local up axis at speed degrees per second.
 */
namespace BellaLix {
	using ConfigSystem;
	using UnityEngine;

	public class RotatePlanet : Behavior {
		public float speed = 1f;

		protected void Update() {
			transform.Rotate(Vector3.up * Time.deltaTime * speed);
		}
	}
}
