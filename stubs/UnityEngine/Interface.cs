// Stand-in for the Unity UI package (events, event system interfaces, Selectable, Button, Slider), not the package:
// only what the project's scripts use, written from Unity's public docs. The event system itself (which object is
// selected, submit/cancel, mouse) is the host's part: it calls OnSelect/OnSubmit/OnCancel as the EventSystem would.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        // Listeners in the order they were added; the host adds the scene's persistent ones with AddListener too.
        [System.NonSerialized] private readonly List<UnityAction> ouvintes = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            ouvintes.Add(call);
        }

        public void Invoke()
        {
            // A snapshot, so a listener that adds listeners does not change this call.
            foreach (UnityAction ouvinte in ouvintes.ToArray())
            {
                ouvinte();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData() { }
    }

    public interface ISubmitHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public interface ICancelHandler
    {
        void OnCancel(BaseEventData eventData);
    }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        // Unity's empty hooks; the engine calls them by name like any Awake/Start.
        protected virtual void Awake() { }

        protected virtual void Start() { }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
    {
        // Unity's empty hooks, called by the event system (here: the host) when selection changes.
        public virtual void OnSelect(BaseEventData eventData) { }

        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        // Not copied by Instantiate: each button gets its own event.
        [System.NonSerialized] private ButtonClickedEvent cliques = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => cliques;
    }

    public class Slider : Selectable
    {
        // Stand-in for onValueChanged: the host wires it (e.g. to DefinirVolume.AlterarVolume) as the scene would.
        [System.NonSerialized] public System.Action<float> aoMudarValor;

        private float valor;

        public float value
        {
            get => valor;
            set
            {
                float novo = System.Math.Clamp(value, 0f, 1f);
                if (novo == valor)
                {
                    return;
                }
                valor = novo;
                aoMudarValor?.Invoke(valor);
            }
        }
    }
}
