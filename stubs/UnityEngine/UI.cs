// Stand-in for the Unity engine's UI (UnityEngine.UI, CanvasGroup): plain state holders, nothing is drawn.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Color tint = Color.white;
        public Color color { get { return tint; } set { tint = value; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }

        // Unity fills targetGraphic in the editor; here it falls back to the object's own Image.
        public Image image
        {
            get { return targetGraphic as Image ?? GetComponent<Image>(); }
            set { targetGraphic = value; }
        }
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick { get; set; } = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem made;

        // The scene's EventSystem, or one made on first use.
        public static EventSystem current
        {
            get
            {
                if (made == null) made = FindObjectOfType<EventSystem>();
                // Unity's EventSystem.current is null when no EventSystem is enabled; this stub
                // instead makes one, on an object kept across scene loads, and keeps returning it.
                if (made == null)
                {
                    GameObject go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    made = go.AddComponent<EventSystem>();
                }
                return made;
            }
            set { made = value; }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}
