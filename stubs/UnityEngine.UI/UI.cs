// Stand-in for the engine's UI components: selectables (Button, Toggle) and Image.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;

        /// <summary>Sizing to the sprite is the renderer's work; there is no renderer here.</summary>
        public void SetNativeSize() { }
    }
}
