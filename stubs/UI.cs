/*
 * Stand-in for Unity's UI package (UnityEngine.UI) and UnityEngine.Events: Image, Text, Button and
 * ScrollRect keep what the scripts set; a Button's onClick holds the listeners that the host wires,
 * as a scene's inspector would, and the host clicks it.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent { }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}
