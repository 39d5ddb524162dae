// Stand-in for Unity's physics queries: 3D ray casts against box colliders, 2D ray casts against box and circle
// colliders in the XY plane. Rigidbodies keep their values; nothing is simulated (the game's scripts move things).
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>A box of size around center, in the transform's space (placed, turned and scaled by it).</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Raycast(Ray m_Ray, float m_MaxDistance, out RaycastHit m_Hit)
        {
            m_Hit = default;
            // The ray in the box's space; the transform is affine, so the ray parameter stays the world distance.
            Vector3 o = transform.InverseTransformPoint(m_Ray.origin);
            Vector3 d = transform.InverseTransformPoint(m_Ray.origin + m_Ray.direction) - o;
            o -= center;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector2 face = default;
            // A ray starting inside a box does not hit it, as in Unity.
            if (!BoxCollider2D.Slab(o.x, d.x, Math.Abs(size.x) * 0.5f, face, ref near, ref far, ref face)
                || !BoxCollider2D.Slab(o.y, d.y, Math.Abs(size.y) * 0.5f, face, ref near, ref far, ref face)
                || !BoxCollider2D.Slab(o.z, d.z, Math.Abs(size.z) * 0.5f, face, ref near, ref far, ref face)
                || near < 0f || near > m_MaxDistance)
            {
                return false;
            }
            m_Hit = new RaycastHit { collider = this, distance = near };
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        /// <summary>Every layer but Ignore Raycast (2).</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>The nearest enabled BoxCollider of an active object on the ray within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || ((1 << box.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                if (box.Raycast(ray, maxDistance, out RaycastHit hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }

    /// <summary>A 2D shape in the XY plane, moved by the transform's position, z rotation and lossy scale.</summary>
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        // The shape's centre, the z angle in radians and the x, y scale.
        protected void GetFrame(out Vector2 m_Center, out float m_Angle, out Vector2 m_Scale)
        {
            Vector3 lossy = transform.lossyScale;
            m_Scale = new Vector2(lossy.x, lossy.y);
            m_Angle = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
            m_Center = (Vector2)transform.position + Turn(new Vector2(offset.x * m_Scale.x, offset.y * m_Scale.y), m_Angle);
        }

        protected static Vector2 Turn(Vector2 m_Vector, float m_Angle)
        {
            float c = (float)Math.Cos(m_Angle), s = (float)Math.Sin(m_Angle);
            return new Vector2(m_Vector.x * c - m_Vector.y * s, m_Vector.x * s + m_Vector.y * c);
        }

        /// <summary>Distance along the unit direction to the shape and the surface normal there. A ray starting
        /// inside hits at 0 with the normal against the ray, as Unity's default queriesStartInColliders does.</summary>
        internal abstract bool Cast(Vector2 m_Origin, Vector2 m_Direction, float m_MaxDistance, out float m_Distance, out Vector2 m_Normal);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override bool Cast(Vector2 m_Origin, Vector2 m_Direction, float m_MaxDistance, out float m_Distance, out Vector2 m_Normal)
        {
            GetFrame(out Vector2 center, out float angle, out Vector2 scale);
            Vector2 p = Turn(m_Origin - center, -angle);
            Vector2 d = Turn(m_Direction, -angle);
            float hx = Math.Abs(size.x * scale.x) * 0.5f, hy = Math.Abs(size.y * scale.y) * 0.5f;
            m_Distance = 0f;
            m_Normal = -m_Direction;
            if (Math.Abs(p.x) <= hx && Math.Abs(p.y) <= hy)
            {
                return true;
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector2 local = Vector2.zero;
            if (!Slab(p.x, d.x, hx, new Vector2(-Math.Sign(d.x), 0), ref near, ref far, ref local)
                || !Slab(p.y, d.y, hy, new Vector2(0, -Math.Sign(d.y)), ref near, ref far, ref local)
                || near < 0f || near > m_MaxDistance)
            {
                return false;
            }
            m_Distance = near;
            m_Normal = Turn(local, angle);
            return true;
        }

        internal static bool Slab(float m_Origin, float m_Direction, float m_Half, Vector2 m_FaceNormal, ref float m_Near, ref float m_Far, ref Vector2 m_Normal)
        {
            if (Math.Abs(m_Direction) < 1e-12f)
            {
                return Math.Abs(m_Origin) <= m_Half;
            }
            float t1 = (-m_Half - m_Origin) / m_Direction, t2 = (m_Half - m_Origin) / m_Direction;
            if (t1 > t2)
            {
                (t1, t2) = (t2, t1);
            }
            if (t1 > m_Near)
            {
                m_Near = t1;
                m_Normal = m_FaceNormal;
            }
            m_Far = Math.Min(m_Far, t2);
            return m_Near <= m_Far;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Cast(Vector2 m_Origin, Vector2 m_Direction, float m_MaxDistance, out float m_Distance, out Vector2 m_Normal)
        {
            GetFrame(out Vector2 center, out float angle, out Vector2 scale);
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            Vector2 m = m_Origin - center;
            float b = Vector2.Dot(m, m_Direction), c = m.sqrMagnitude - r * r;
            m_Distance = 0f;
            m_Normal = -m_Direction;
            if (c <= 0f)
            {
                return true;
            }
            float discriminant = b * b - c;
            if (b > 0f || discriminant < 0f)
            {
                return false;
            }
            m_Distance = -b - (float)Math.Sqrt(discriminant);
            m_Normal = (m_Origin + m_Direction * m_Distance - center).normalized;
            return m_Distance <= m_MaxDistance;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>Every layer but Ignore Raycast (2).</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>The nearest enabled 2D collider of an active object on the ray within distance; no hit converts to false.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = default;
            Vector2 unit = direction.normalized;
            if (unit == Vector2.zero || distance < 0f)
            {
                return best;
            }
            foreach (Collider2D shape in Object.FindObjectsOfType<Collider2D>())
            {
                if (!shape.enabled || ((1 << shape.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                if (shape.Cast(origin, unit, distance, out float t, out Vector2 normal) && (best.collider == null || t < best.distance))
                {
                    best = new RaycastHit2D
                    {
                        collider = shape,
                        point = origin + unit * t,
                        normal = normal,
                        distance = t
                    };
                }
            }
            return best;
        }
    }

    /// <summary>Keeps its values; AddForce changes the velocity as one physics step would. Nothing moves it.</summary>
    public class Rigidbody : Component
    {
        // Unity's default fixed time step, over which a Force or Acceleration acts.
        private const float FixedStep = 0.02f;

        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force / mass * FixedStep;
                    break;
                case ForceMode.Acceleration:
                    velocity += force * FixedStep;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                default:
                    velocity += force;
                    break;
            }
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
    }
}
