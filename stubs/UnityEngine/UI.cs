// Stand-in for Unity's API: uGUI components, UnityEvent and UIBehaviour; they hold their values, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        public void Invoke()
        {
            // Like Unity, a listener's exception is logged and the others still run.
            foreach (UnityAction call in m_Calls.ToArray())
            {
                try { call(); }
                catch (System.Exception e) { Debug.LogError(e); }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : UIBehaviour
    {
        public Animator animator { get { return GetComponent<Animator>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        // Listeners added at run time are not copied by Instantiate, as in Unity.
        [field: NonSerialized]
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Scrollbar : Selectable
    {
        public float size { get; set; }
        public float value { get; set; }
    }

    // Moves its content by its velocity each frame, slowing down as Unity's default inertia does.
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public Vector2 velocity { get; set; }

        void Update()
        {
            if (content == null || velocity == Vector2.zero) return;
            velocity *= (float)Math.Pow(0.135, Time.deltaTime);
            if (velocity.magnitude < 1) velocity = Vector2.zero;
            content.anchoredPosition += velocity * Time.deltaTime;
        }
    }

    public class GraphicRaycaster : UIBehaviour { }
}
