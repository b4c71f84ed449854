// Stand-in for Unity's EventSystem: the host's pointer press on a UI object.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class Engine
    {
        // Pointer down, up and click to the target's enabled components, then the UI Button's onClick or the Toggle's flip.
        // A handler's exception is logged and the delivery goes on, as Unity's event system does.
        public static void Click(GameObject target)
        {
            var data = new PointerEventData();
            var components = target.GetComponents<Component>();
            Deliver(components, c => (c as IPointerDownHandler)?.OnPointerDown(data));
            Deliver(components, c => (c as IPointerUpHandler)?.OnPointerUp(data));
            Deliver(components, c => (c as IPointerClickHandler)?.OnPointerClick(data));
            Deliver(components, c =>
            {
                if (!(c is UI.Selectable selectable) || !selectable.interactable)
                {
                    return;
                }
                if (selectable is UI.Button button)
                {
                    button.onClick.Invoke();
                }
                else if (selectable is UI.Toggle toggle)
                {
                    toggle.isOn = !toggle.isOn;
                }
            });
        }

        private static void Deliver(Component[] components, System.Action<Component> send)
        {
            foreach (var component in components)
            {
                if (!Receives(component))
                {
                    continue;
                }
                try
                {
                    send(component);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e, component);
                }
            }
        }

        private static bool Receives(Component component)
        {
            return component != null && (!(component is Behaviour behaviour) || behaviour.isActiveAndEnabled);
        }
    }
}
