// Stand-in for the Unity engine (see README): the UI controls hold their values and raise their
// events as a player's input would; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine
{
    /// <summary>The clips of an animator controller; here each clip is named as the trigger that plays it.</summary>
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    /// <summary>Calls the method of that name on the animator's object when its clip reaches the time.</summary>
    public class AnimationEvent
    {
        public string functionName { get; set; }

        public float time { get; set; }
    }

    /// <summary>Holds its values; no state machine runs, so the current state is the one last
    /// played and has no name.</summary>
    public class Animator : Behaviour
    {
        int stateHash;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed { get; set; } = 1f;

        /// <summary>True once it has a controller and is active and enabled.</summary>
        public bool isInitialized { get { return runtimeAnimatorController != null && isActiveAndEnabled; } }

        internal string lastTrigger;
        readonly List<(float time, string function)> pendingEvents = new List<(float, string)>();

        /// <summary>Nothing animates: the trigger is held, and the events of the controller's clip of
        /// that name are called as their times come.</summary>
        public void SetTrigger(string name)
        {
            lastTrigger = name;
            var clip = runtimeAnimatorController == null ? null : runtimeAnimatorController.animationClips.FirstOrDefault(c => c.name == name);
            if (clip != null) pendingEvents.AddRange(clip.events.Select(e => (Time.time + e.time, e.functionName)));
        }

        /// <summary>Each frame, while it is enabled on an active object: calls the events whose time has come.</summary>
        internal void CallEvents()
        {
            foreach (var e in pendingEvents.Where(e => e.time <= Time.time).ToList())
            {
                pendingEvents.Remove(e);
                foreach (var b in GetComponents<MonoBehaviour>()) Engine.Send(b, e.function);
            }
        }

        public void ResetTrigger(string name) { }

        public void SetBool(string name, bool value) { }

        public void SetFloat(string name, float value) { }

        public void Play(int stateNameHash, int layer, float normalizedTime) { stateHash = stateNameHash; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(stateHash); }
    }

    public struct AnimatorStateInfo
    {
        readonly int hash;

        internal AnimatorStateInfo(int fullPathHash) { hash = fullPathHash; }

        public int fullPathHash { get { return hash; } }

        /// <summary>No state has a name here: false.</summary>
        public bool IsName(string name) { return false; }
    }

    public class Canvas : Behaviour
    {
        public float planeDistance { get; set; } = 100f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float current;

        public float minValue;
        public float maxValue = 1f;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float value
        {
            get { return current; }
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class VertexHelper
    {
        public void Clear() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class ScrollRect : UIBehaviour
    {
        public Vector2 velocity { get; set; }
    }

    public class CanvasScaler : UIBehaviour { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
    }
}

namespace TMPro
{
    public enum TextRenderFlags { Render = 255 }

    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;

        public TextRenderFlags renderMode { get; set; } = TextRenderFlags.Render;

        /// <summary>Nothing is drawn: does nothing.</summary>
        public void ForceMeshUpdate() { }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class FastAction<A>
    {
        readonly List<System.Action<A>> actions = new List<System.Action<A>>();

        public void Add(System.Action<A> rhs) { actions.Add(rhs); }

        public void Remove(System.Action<A> rhs) { actions.Remove(rhs); }
    }

    /// <summary>Nothing is drawn here, so no text-changed event is raised.</summary>
    public static class TMPro_EventManager
    {
        public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();
    }
}

namespace UnityEngine.EventSystems
{
    public struct RaycastResult { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The first active and enabled event system, else null.</summary>
        public static EventSystem current
        {
            get { return Engine.AllComponents(false).OfType<EventSystem>().FirstOrDefault(e => e.isActiveAndEnabled); }
        }

        /// <summary>Nothing is drawn, so nothing is hit: the list is left empty.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
    }
}
