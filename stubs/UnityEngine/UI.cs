// Stand-in for the Unity engine's UI (UnityEngine.UI): texts, images and selectables, drawn only by
// EngineHost.Render.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        internal bool highlighted;
    }
}
