// Stand-in for the Unity engine's UI: components are plain data, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Keeps the last trigger and the bools so that a run can read them.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public string LastTrigger { get; private set; }

        public void SetTrigger(string name)
        {
            LastTrigger = name;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            // A name that was never set gives false here with no warning, unlike Unity, which logs
            // that the parameter does not exist.
            return bools.TryGetValue(name, out bool value) && value;
        }

        /// <summary>
        /// The body is empty in this stub, unlike Unity, where Update steps the animator by
        /// deltaTime, so nothing here ever advances states or consumes triggers.
        /// </summary>
        public void Update(float deltaTime)
        {
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public TextGenerator cachedTextGenerator { get; } = new TextGenerator();

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { generationExtents = extents, fontSize = fontSize };
        }
    }

    public struct TextGenerationSettings
    {
        public Vector2 generationExtents;
        public int fontSize;
    }

    /// <summary>
    /// A plain fixed-width layout: a character is half the font size wide and a line is the font
    /// size high, so a rect holds characters per line times lines.
    /// </summary>
    public class TextGenerator
    {
        public int characterCountVisible { get; private set; }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            int perLine = (int)(settings.generationExtents.x / (settings.fontSize / 2f));
            int lines = (int)(settings.generationExtents.y / settings.fontSize);
            characterCountVisible = Math.Min(str.Length, Math.Max(0, perLine * lines));
            return true;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>
        /// This stub does not check which pointer button was pressed, unlike Unity, which ignores
        /// clicks other than the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.activeInHierarchy && interactable)
                onClick.Invoke();
        }
    }

    public class InputField : Behaviour
    {
        public enum ContentType
        {
            Standard,
            EmailAddress,
            Password
        }

        public string text { get; set; } = "";
        public Graphic placeholder { get; set; }
        public ContentType contentType { get; set; }
        /// <summary>
        /// Gives the field the keyboard focus; there is no keyboard here, the console types.
        /// </summary>
        public void Select()
        {
        }
    }
}
