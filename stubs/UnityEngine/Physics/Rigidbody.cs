// Stand-in for UnityEngine.Rigidbody: velocity, gravity and forces integrated each fixed step (mass 1, unit inertia).
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[NonSerialized] internal Vector3 Force;
		[NonSerialized] internal Vector3 Torque;

		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }
		// Radians per second
		public Vector3 angularVelocity { get; set; }

		// Force falling off linearly to zero at the radius, from a point lowered by upwardsModifier, as Unity's
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 from = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
			Vector3 delta = transform.position - from;
			float dist = (transform.position - explosionPosition).magnitude;
			if (explosionRadius > 0f && dist > explosionRadius)
				return;
			float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Force += delta.normalized * (explosionForce * scale);
		}

		public void AddTorque(Vector3 torque) => Torque += torque;

		// One fixed step: forces and gravity, then motion
		internal void Integrate(float dt)
		{
			if (isKinematic)
			{
				Force = Torque = Vector3.zero;
				return;
			}
			velocity += (Force + Physics.gravity) * dt;
			Vector3 w = angularVelocity + Torque * dt;
			if (w.magnitude > 7f)
				w = w.normalized * 7f;
			angularVelocity = w;
			Force = Torque = Vector3.zero;
			transform.position += velocity * dt;
			if (w != Vector3.zero)
				transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
		}
	}

	public struct RaycastHit
	{
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public int triangleIndex { get; internal set; }
	}

	public class Collision
	{
		internal Collision(Collider other) { collider = other; }

		public Collider collider { get; }
		public GameObject gameObject => collider.gameObject;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}
}
