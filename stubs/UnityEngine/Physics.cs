// Stand-in for the Unity engine (not Unity's code): layers, sphere colliders, rays and rigid bodies.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { Collide }

    public enum ForceMode { Impulse }

    public static class LayerMask
    {
        static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Player", "Takable", "Usable" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(Layers, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, layerName) => mask | 1 << NameToLayer(layerName));
        }
    }

    /// <summary>
    /// Every collider is a sphere of this radius at its transform.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
    }

    public class Collision
    {
        internal Collision()
        {
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>
    /// A non-kinematic body moves by its velocity with gravity and rests on the ground, y = 0.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force;
        }

        internal void Fall(float deltaTime)
        {
            velocity.y -= 9.81f * deltaTime;
            var next = transform.position + velocity * deltaTime;
            if (next.y <= 0)
            {
                next.y = 0;
                velocity = Vector3.zero;
            }
            transform.position = next;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest collider in the mask that the ray enters within maxDistance; a collider the ray
        /// starts inside is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default(RaycastHit);
            var unit = direction.normalized;
            foreach (var collider in Engine.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var fromCenter = origin - collider.transform.position;
                float along = Vector3.Dot(fromCenter, unit);
                float outside = Vector3.Dot(fromCenter, fromCenter) - collider.radius * collider.radius;
                float discriminant = along * along - outside;
                if (outside <= 0 || discriminant < 0)
                {
                    continue;
                }
                float distance = -along - (float)Math.Sqrt(discriminant);
                if (distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
