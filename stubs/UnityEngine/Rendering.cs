// Stand-in for the Unity engine, not the engine: the orthographic camera and the renderers' data. Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        static Camera found;
        public static Camera main => found && found.gameObject.activeInHierarchy
            ? found : found = Engine.FindAll<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        float half_height => orthographicSize;
        float half_width => orthographicSize * Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            // Only the camera's position is used and its rotation is ignored, unlike Unity, whose
            // conversions also apply the camera's rotation.
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * half_width) + 0.5f, (p.y - c.y) / (2 * half_height) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * half_width, c.y + (v.y - 0.5f) * 2 * half_height, c.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = new Vector2(1, 1);
    }

    public class MeshRenderer : Behaviour
    {
        public Material material;
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}
