using UnityEngine;

namespace TalroDor.Utils
{
    public static class CameraTools
    {
        /// <summary>
        /// The world rectangle Camera.main shows (on its z = 0 plane for an orthographic camera).
        /// </summary>
        public static Rect GetScreenRect()
        {
            Camera camera = Camera.main;
            Vector3 min = camera.ScreenToWorldPoint(new Vector3(0, 0, -camera.transform.position.z));
            Vector3 max = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, -camera.transform.position.z));
            return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        }
    }
}
