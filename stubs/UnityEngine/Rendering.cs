// Engine stand-in: cameras and immediate drawing. Nothing is drawn: the calls are no-ops, and a
// camera covers the whole screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first live camera on a GameObject tagged "MainCamera", as Unity finds it.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.s_all)
                {
                    var camera = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (camera != null && camera.enabled) { return camera; }
                }
                return null;
            }
        }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
    }

    public static class GL
    {
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix() { }
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) { }
    }
}
