// Stand-in for the engine's UI package (UnityEngine.UI and UnityEngine.EventSystems): images,
// buttons and the event system's selected object.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// This stub only stores the object, while Unity's event system also sends deselect and
        /// select events.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void OnEnable() => current = this;
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        public void Select() => EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
    }
}
