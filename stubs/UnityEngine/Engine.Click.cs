// Stand-in for Unity's EventSystem: the host's pointer press on a UI object.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class Engine
    {
        // Pointer down, up and click to the target's enabled components, then the UI Button's onClick or the Toggle's flip.
        public static void Click(GameObject target)
        {
            var data = new PointerEventData();
            var components = target.GetComponents<Component>();
            foreach (var component in components)
            {
                if (Receives(component) && component is IPointerDownHandler handler)
                {
                    handler.OnPointerDown(data);
                }
            }
            foreach (var component in components)
            {
                if (Receives(component) && component is IPointerUpHandler handler)
                {
                    handler.OnPointerUp(data);
                }
            }
            foreach (var component in components)
            {
                if (Receives(component) && component is IPointerClickHandler handler)
                {
                    handler.OnPointerClick(data);
                }
            }
            foreach (var component in components)
            {
                if (!Receives(component) || !(component is UI.Selectable selectable) || !selectable.interactable)
                {
                    continue;
                }
                if (selectable is UI.Button button)
                {
                    button.onClick.Invoke();
                }
                else if (selectable is UI.Toggle toggle)
                {
                    toggle.isOn = !toggle.isOn;
                }
            }
        }

        private static bool Receives(Component component)
        {
            return component != null && (!(component is Behaviour behaviour) || behaviour.isActiveAndEnabled);
        }
    }
}
