// Stand-in for UnityEngine's Camera (Camera.main and the screen/world mapping on the 1280×720 screen; nothing is drawn).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // Cameras are orthographic here (the game is 2D); size as in Unity.
        [SerializeField]
        private float m_OrthographicSize = 5f;

        // The camera Camera.main falls back on when the scene has none: not a scene object.
        private static Camera s_Default;

        /// <summary>
        /// The first active, enabled scene camera tagged "MainCamera" (hierarchy order); else a built-in
        /// orthographic camera of size 3.6 at (0, 0, -10), so 100 px = 1 world unit and (0, 0) is the screen centre.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Headless.SceneObjects())
                {
                    if (go == null || !go.CompareTag("MainCamera") || !go.activeInHierarchy)
                        continue;
                    foreach (Camera camera in go.GetComponents<Camera>())
                    {
                        if (camera.enabled)
                            return camera;
                    }
                }
                return DefaultCamera();
            }
        }

        /// <summary>Half the view height in world units (orthographic).</summary>
        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>Screen pixels (origin bottom-left) to world; position.z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * aspect;
            float x = (position.x / Screen.width * 2f - 1f) * halfWidth;
            float y = (position.y / Screen.height * 2f - 1f) * halfHeight;
            Transform t = transform;
            Quaternion rotation = t.rotation;
            return t.position + rotation * new Vector3(x, y, position.z);
        }

        /// <summary>World to screen pixels (origin bottom-left); z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * aspect;
            float x = (local.x / halfWidth + 1f) * 0.5f * Screen.width;
            float y = (local.y / halfHeight + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }

        private static Camera DefaultCamera()
        {
            if (s_Default == null)
            {
                GameObject go = GameObject.CreateRaw("Default Camera", false, false);
                go.transform.position = new Vector3(0f, 0f, -10f);
                Camera camera = go.AddComponent<Camera>();
                camera.orthographicSize = 3.6f;
                s_Default = camera;
            }
            return s_Default;
        }
    }
}
