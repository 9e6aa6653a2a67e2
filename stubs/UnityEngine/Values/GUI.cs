// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine); see README.
// OnGUI is not drawn here: the calls exist, draw nothing and report no interaction.
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return false; }
        public static string TextField(Rect position, string text, int maxLength) { return text; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
    }
}
