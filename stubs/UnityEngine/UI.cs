// Stand-in for Unity's API (UnityEngine.UI, UnityEngine.Events) and the TextMeshPro package (TMPro):
// UI components that keep their state and draw nothing. The host presses a Button through onClick.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { _calls.Add(call); }

        public void Invoke()
        {
            foreach (var call in _calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class MaskableGraphic : Graphic { }

    public sealed class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public sealed class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();

        /// <summary>The Image on the button's object, which it tints.</summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public sealed class GraphicRaycaster : Behaviour { }

    public sealed class ScrollRect : Behaviour { }
}

namespace TMPro
{
    public sealed class TextMeshProUGUI : UnityEngine.UI.MaskableGraphic
    {
        public string text = string.Empty;
    }
}
