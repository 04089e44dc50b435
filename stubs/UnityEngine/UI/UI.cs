// Stand-in for Unity's UI (UnityEngine.UI: Image, Text, RawImage, Button, Slider, InputField): plain state holders.

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic { public Sprite sprite; }
    public class Text : Graphic { public string text = ""; }
    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Selectable : Behaviour { public bool interactable = true; }

    public class Button : Selectable { }

    public class Slider : Selectable { public float maxValue, value; }

    public class InputField : Selectable { public string text = ""; }
}

// UnityEngine.Events: imported by a script, nothing of it used; a type makes the namespace exist.
namespace UnityEngine.Events { public delegate void UnityAction(); }
