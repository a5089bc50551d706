// Stand-in for Unity's engine: a perspective Camera looking along its transform's forward (+z).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;   // vertical, in degrees
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float aspect => (float)Screen.width / Screen.height;

        // The enabled camera whose object is tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.components)
                    if (c is Camera cam && !cam.destroyed && cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        // Camera-space direction (z = 1) through a screen point.
        Vector3 ViewDirection(Vector3 screen)
        {
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
            return new Vector3(nx * tanHalf * aspect, ny * tanHalf, 1f);
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            Vector3 d = transform.rotation * ViewDirection(screen);
            return new Ray(transform.position + d * nearClipPlane, d);
        }

        // screen.z is the depth along the camera's forward axis.
        public Vector3 ScreenToWorldPoint(Vector3 screen) =>
            transform.position + transform.rotation * (ViewDirection(screen) * screen.z);

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = local.x / (local.z * tanHalf * aspect), ny = local.y / (local.z * tanHalf);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }
    }
}
