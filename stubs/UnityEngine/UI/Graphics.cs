// Stands in for UnityEngine.UI's graphics: Graphic, MaskableGraphic, Text, Image and RawImage (plain values, nothing drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        /// <summary>
        /// Only stored here; setting Unity's Graphic.color also marks the graphic dirty for redraw.
        /// </summary>
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        Sprite m_OverrideSprite;

        public Sprite overrideSprite
        {
            get => m_OverrideSprite != null ? m_OverrideSprite : sprite;
            set => m_OverrideSprite = value;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }
}
