// Stand-in for the Unity engine, not the engine itself: the UI and event-system types the game's
// scripts use, holding their values and drawing nothing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public RaycastResult pointerPressRaycast;
    }

    public struct RaycastResult
    {
        public Vector3 worldPosition;
    }
}
