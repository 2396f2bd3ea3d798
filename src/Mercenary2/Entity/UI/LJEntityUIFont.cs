using UnityEngine;

namespace Cymevel.Mercenary2.Entity.UI
{
    /// <summary>
    /// A font resource: a TrueType Font, or a prefab holding a bitmap font (GameObj).
    /// </summary>
    public class LJEntityUIFont : LJEntity
    {
        public Font font { get; private set; }

        protected override bool Prepare(object obj)
        {
            font = obj as Font;
            if (font == null)
            {
                base.Prepare(obj);
            }
            return true;
        }

        public override void Unload()
        {
            font = null;
            base.Unload();
        }
    }
}
