// Stand-in for the Unity engine's UI module (UnityEngine.UI): plain components holding what the
// scripts set; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class RawImage : Component
    {
        public Texture texture;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
