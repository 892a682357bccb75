// Stand-in for the engine's UI, event and service modules (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems, UnityEngine.Analytics, UnityEngine.Purchasing): the members that the
// game calls. Clicks reach IPointerClickHandler components; analytics events go to the log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 position { get; set; } }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public float fillAmount = 1; public Sprite sprite; }
    public class Selectable : MonoBehaviour { public bool interactable = true; }
    public class InputField : Selectable { public string text = ""; }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        // As the engine's button: only an active, enabled, interactable one answers a click.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.activeInHierarchy && enabled && interactable) onClick.Invoke();
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        // No analytics service here: the event is written to the log.
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null) =>
            Debug.Log("Analytics: " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))));
    }
}

namespace UnityEngine.Purchasing
{
    // The store is not rebuilt; this type only lets the game's using directive compile.
    public interface IStoreListener { }
}
