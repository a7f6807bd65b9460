// Stand-in for the Unity engine: cameras (projection maths only, no rendering), the screen, lights and other display settings.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public CameraClearFlags clearFlags { get; set; }

        /// <summary>
        /// Unity gives the pixel width of the camera's viewport rectangle, but this stub has no
        /// rect, so the camera always spans the whole screen.
        /// </summary>
        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        /// <summary>
        /// Unity lets aspect be set, overriding the screen ratio until ResetAspect is called; here
        /// it is read-only and always the screen's ratio, 1136/640 = 1.775 by default.
        /// </summary>
        public float aspect
        {
            get { return (float)pixelWidth / pixelHeight; }
        }

        /// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Runtime.SceneObjects())
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var camera = go.Find(typeof(Camera)) as Camera;
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>Half the height of the view at the given distance.</summary>
        float HalfHeight(float distance)
        {
            return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(v.z);
            if (h == 0f)
            {
                return new Vector3(0.5f, 0.5f, v.z);
            }
            return new Vector3(0.5f + v.x / (2f * h * aspect), 0.5f + v.y / (2f * h), v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var viewport = ScreenToViewportPoint(position);
            var origin = ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, nearClipPlane));
            var direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity reports the real display size; this stub has no display, so the size stays at 1136
        /// by 640 unless the host sets it.
        /// </summary>
        public static int width { get; internal set; } = 1136;

        public static int height { get; internal set; } = 640;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public float intensity { get; set; } = 1f;

        public LightShadows shadows { get; set; }

        public float shadowBias { get; set; } = 0.05f;

        public float shadowSoftness { get; set; } = 4f;

        public float shadowSoftnessFade { get; set; } = 1f;

        public float shadowStrength { get; set; } = 1f;
    }

    [RequireComponent(typeof(Camera))]
    public class GUILayer : Behaviour
    {
    }

    public class GUITexture : Behaviour
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        public Rect pixelInset { get; set; }

        public Texture texture { get; set; }
    }

    public static class QualitySettings
    {
        public static float shadowDistance { get; set; } = 150f;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }

        public static bool fog { get; set; }
    }

    public static class Handheld
    {
        /// <summary>No movie player here: the call returns at once, as a movie cancelled at its start.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("PlayFullScreenMovie: " + path + " (no movie player)");
            return false;
        }
    }
}
