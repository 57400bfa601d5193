// Stand-in for Unity's UI kit (UnityEngine.UI): only the members the game calls. Nothing is drawn;
// the host prints what the labels, bars and images hold.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize() { }
    }

    public class Slider : MonoBehaviour
    {
        float _value;
        public float minValue = 0;
        public float maxValue = 1;

        /// <summary>Kept inside minValue..maxValue.</summary>
        public float value
        {
            get { return _value; }
            set { _value = Math.Max(minValue, Math.Min(maxValue, value)); }
        }
    }

    public class Button : MonoBehaviour { }

    public class ScrollRect : MonoBehaviour
    {
        public Vector2 normalizedPosition;
    }

    public class GridLayoutGroup : MonoBehaviour { }
}
