// Stand-in for Unity's UI components, which are not rebuilt: each holds the value that the app sets
// or reads, and draws nothing.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}
