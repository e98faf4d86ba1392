// Stand-in for the engine's UI: a text that holds its string, and a button that the host presses.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Button : MonoBehaviour { }
}
