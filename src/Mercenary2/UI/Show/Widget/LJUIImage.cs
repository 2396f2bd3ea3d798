using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// A picture: a UISprite from an atlas, or a UITexture when the object carries one.
    /// </summary>
    public class LJUIImage : LJUIWidget
    {
        private UIWidget widget = null;

        public override void SetTransform(Transform tran)
        {
            base.SetTransform(tran);
            // A texture only when the object has one; otherwise (and on a placeholder) a sprite.
            UITexture[] textures = tran.gameObject.GetComponents<UITexture>();
            widget = textures.Length > 0 ? (UIWidget)textures[0] : tran.GetComponent<UISprite>();
        }

        private UISprite Sprite
        {
            get { return widget as UISprite; }
        }

        public void SetSpriteByName(string spriteName)
        {
            if (Sprite != null)
            {
                Sprite.spriteName = spriteName;
            }
        }

        /// <summary>
        /// Icons are named by their id in the icon atlas.
        /// </summary>
        /// <summary>
        /// The object a button tints when pressed (the image's own).
        /// </summary>
        public GameObject GetTweenObj()
        {
            return cachedTransform.gameObject;
        }

        public void SetIcon(int iconId)
        {
            SetSpriteByName(iconId.ToString());
        }

        /// <summary>
        /// An icon drawn through a mask picture; the mask only shapes the drawing.
        /// </summary>
        public void SetMaskIcon(int iconId, int maskId)
        {
            SetIcon(iconId);
        }

        public void SetTexture(Texture texture, Material material)
        {
            UITexture tex = cachedTransform != null ? cachedTransform.GetComponent<UITexture>() : null;
            if (tex != null)
            {
                tex.mainTexture = texture;
                widget = tex;
            }
        }

        /// <summary>
        /// Grey is drawn as a grey tint.
        /// </summary>
        public void SetGrey(bool grey)
        {
            SetColor(grey ? new Color(0.5f, 0.5f, 0.5f, 1f) : Color.white);
        }

        public void SetColor(Color color)
        {
            if (widget != null)
            {
                widget.color = color;
            }
        }

        public void MakePixelPerfect()
        {
            if (widget != null)
            {
                widget.MakePixelPerfect();
            }
        }

        public Vector2 GetSize()
        {
            return widget != null ? widget.localSize : Vector2.zero;
        }

        public void SetSize(Vector2 size)
        {
            if (widget != null)
            {
                widget.width = (int)size.x;
                widget.height = (int)size.y;
            }
        }

        /// <summary>
        /// Sizes the image to cover the whole screen, in the UI's design height.
        /// </summary>
        public void SetFullScreen()
        {
            SetSize(new Vector2(UICameraAdjustor.StanderHeith * Screen.width / Screen.height, UICameraAdjustor.StanderHeith));
        }

        public int GetDepth()
        {
            return widget != null ? widget.depth : 0;
        }

        public void SetDepth(int depth)
        {
            if (widget != null)
            {
                widget.depth = depth;
            }
        }

        public override void Destroy()
        {
            widget = null;
            base.Destroy();
        }
    }
}
