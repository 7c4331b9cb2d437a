// Stands in for Unity's UI (UnityEngine.UI, Canvas, CanvasGroup, RectOffset, EventSystems' pointer types): components hold their values.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour { public float scaleFactor = 1f; }
    public class CanvasGroup : Behaviour { public float alpha = 1f; public bool interactable = true, blocksRaycasts = true; }
    public class RectOffset { public int left, right, top, bottom; }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { public virtual bool IsActive() { return isActiveAndEnabled; } }
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour { public Color color = new Color(1f, 1f, 1f, 1f); public bool raycastTarget = true; }
    public class Text : Graphic { public string text = ""; public int fontSize = 14; }
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1f; }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        // As Unity: interactable itself and in every CanvasGroup above it.
        public bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && !g.interactable) return false;
            }
            return interactable;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        /// <summary>
        /// Nothing in this stub raises onClick, unlike Unity on a click; only an explicit Invoke
        /// runs its listeners.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>
    /// Unlike Unity, value is not clamped and no change event fires.
    /// </summary>
    public class Slider : Selectable { public float value; }

    public class GridLayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100f, 100f), spacing;
    }
}
