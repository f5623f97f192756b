// Stand-in for UnityEngine.Camera: an orthographic camera with plain screen/world maths.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled)
                    {
                        continue;
                    }
                    if (cam.tag == "MainCamera" || cam.name == "MainCamera")
                    {
                        return cam;
                    }
                    if (first == null)
                    {
                        first = cam;
                    }
                }
                return first;
            }
        }

        private float WorldUnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = WorldUnitsPerPixel;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width * 0.5f) * k, c.y + (position.y - Screen.height * 0.5f) * k, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float k = WorldUnitsPerPixel;
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / k + Screen.width * 0.5f, (position.y - c.y) / k + Screen.height * 0.5f, position.z - c.z);
        }
    }
}
