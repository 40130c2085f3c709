// Stands in for the engine's Camera and Screen: an orthographic camera looking along +z on a fixed portrait screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            // A fixed 1080 by 1920 screen; Unity reports the real screen or window size.
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        // The first active camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        private float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / (2f * HalfWidth) + 0.5f, (position.y - eye.y) / (2f * orthographicSize) + 0.5f, position.z - eye.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 eye = transform.position;
            Vector3 origin = new Vector3(eye.x + (position.x - 0.5f) * 2f * HalfWidth, eye.y + (position.y - 0.5f) * 2f * orthographicSize, eye.z);
            // The ray always points along +z, whatever the camera's rotation; Unity uses the
            // camera's forward direction.
            return new Ray(origin, new Vector3(0f, 0f, 1f));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
