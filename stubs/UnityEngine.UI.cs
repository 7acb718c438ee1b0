// Stand-in for Unity's UI package (UnityEngine.UI): only the members that the game calls. Nothing is
// drawn; the components hold what would be shown.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public int fontSize;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color;
    }

    public class Button : MonoBehaviour
    {
        public Image image => GetComponent<Image>();
    }

    public class Slider : MonoBehaviour { }
}
