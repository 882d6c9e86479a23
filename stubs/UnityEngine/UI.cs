// Stand-in for the Unity engine, which is not on these machines: the UnityEngine.UI, Events, SceneManagement
// and EventSystems members that src/ and examples/SceneHost call, holding their values in plain C#.
namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class InputField : MonoBehaviour
    {
        string current = "";

        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        /// <summary>
        /// Setting another text raises onValueChanged, as typing does.
        /// </summary>
        public string text
        {
            get => current;
            set
            {
                if (value == current) return;

                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call) => listeners += call;

        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene last asked for; nothing is loaded here, so the host shows its name.
        /// </summary>
        public static string loadedSceneName { get; set; }

        public static void LoadScene(string sceneName) => loadedSceneName = sceneName;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
