// Stand-in for UnityEngine (Unity engine): Camera (the main camera, its orthographic size and aspect)
// and Screen, the display the stand-in shows on (1920 × 1080).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera", as in Unity.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>Half the height of the view, in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Width over height, the screen's.</summary>
        public float aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }
    }

    public sealed class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }
}
