// Stand-in for Unity's UI classes, part of the engine, which is not rebuilt here.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement { }
