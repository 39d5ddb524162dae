// Stand-in for Unity's Camera: perspective or orthographic projection over the whole screen.
// The camera looks along its transform's forward (+z local); screen pixels start at the bottom left.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object, else null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        // Half the view's height and width at distance m_Depth in front of the camera.
        private Vector2 HalfExtents(float m_Depth)
        {
            float halfHeight = orthographic ? orthographicSize : m_Depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        // Camera space ignores the transform's scale, as Unity's worldToCameraMatrix does.
        private Vector3 ToCameraSpace(Vector3 m_World) => Quaternion.Inverse(transform.rotation) * (m_World - transform.position);
        private Vector3 FromCameraSpace(Vector3 m_Local) => transform.position + transform.rotation * m_Local;

        /// <summary>x, y in 0..1 across the view; z is the distance along the camera's forward.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = ToCameraSpace(position);
            Vector2 half = HalfExtents(local.z);
            if (half.y == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(0.5f + local.x / (2f * half.x), 0.5f + local.y / (2f * half.y), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            return FromCameraSpace(new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        /// <summary>The world point at the screen pixel, position.z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        /// <summary>A ray from the near plane through the screen pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = ScreenToViewportPoint(position);
            viewport.z = nearClipPlane;
            Vector3 origin = ViewportToWorldPoint(viewport);
            Vector3 direction = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, direction);
        }
    }
}
