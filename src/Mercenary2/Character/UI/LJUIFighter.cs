using UnityEngine;
using Cymevel.Mercenary2.Character.Mercenary.Fighter;

namespace Cymevel.Mercenary2.Character.UI
{
    /// <summary>
    /// A fighter shown in a UI panel (the handbook's skill preview): a battle fighter whose model
    /// the panel places itself.
    /// </summary>
    public class LJUIFighter : LJFighter
    {
        public GameObject GameObj { get { return entity != null ? entity.GameObj : null; } }
    }

    /// <summary>
    /// The shadow object under a fighter model.
    /// </summary>
    public class LJBhvShadow : MonoBehaviour
    {
    }

    /// <summary>
    /// Layers the UI's 3D models are drawn on (the handbook's own camera draws Book).
    /// </summary>
    public enum LayerMask
    {
        Book = 8,
    }

    /// <summary>
    /// A hero's equipment slots, 1 to 6 (EquipPosEnum's numbers).
    /// </summary>
    public enum EquipmentSlotEnum
    {
        POS1 = 1,
        POS2 = 2,
        POS3 = 3,
        POS4 = 4,
        POS5 = 5,
        POS6 = 6,
    }
}
