// Stand-in for UnityEngine.Camera (Unity engine, not shipped): at z = -10 looking at world (0,0), one world unit per screen pixel.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        public float orthographicSize { get; set; } = 5f;

        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z + 10f);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }
}
