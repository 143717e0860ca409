// Stand-in for Unity's engine (UnityEngine): Camera (perspective projection onto the screen) and Renderer (bounds, OnBecameInvisible).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f; // vertical, degrees
        public float nearClipPlane = 0.3f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // First enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Viewport: (0,0) bottom-left to (1,1) top-right; z = depth along the camera's forward.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(0.5f + 0.5f * p.x / (p.z * tan * aspect), 0.5f + 0.5f * p.y / (p.z * tan), p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 p = new Vector3((position.x * 2f - 1f) * position.z * tan * aspect, (position.y * 2f - 1f) * position.z * tan, position.z);
            return transform.position + transform.rotation * p;
        }

        // Screen: pixels from the bottom-left of Screen.width x Screen.height.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        // From the camera's position through the pixel.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 through = ScreenToWorldPoint(new Vector3(pos.x, pos.y, 1f));
            return new Ray(transform.position, through - transform.position);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // No mesh: the bounds of a unit cube on the object's transform (as Unity's default cube).
        public Bounds bounds
        {
            get { return Collider.OrientedBounds(transform.position, transform.rotation, Collider.AbsScale(transform) * 0.5f); }
        }

        bool wasVisible;

        // Sends OnBecameInvisible once each time the object leaves Camera.main's view
        // (behind the camera or outside the viewport).
        internal override void EngineFrame()
        {
            if (!enabled) return;
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector3 v = cam.WorldToViewportPoint(transform.position);
            bool visible = v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
            if (wasVisible && !visible) gameObject.SendMessage("OnBecameInvisible");
            wasVisible = visible;
        }
    }

    public class MeshRenderer : Renderer { }
}
