// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, Image, Text …); they keep their values and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>
        /// Does nothing here, while Unity fades the graphic's drawn alpha over the duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1f;

        public void SetNativeSize()
        {
        }
    }

    public class Text : MaskableGraphic
    {
        private string _text = string.Empty;

        public string text
        {
            get => _text;
            set => _text = value ?? string.Empty;
        }

        public int fontSize { get; set; } = 14;

        public bool resizeTextForBestFit { get; set; }
    }
}
