using System.Collections.Generic;
using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// The reward boxes and battle items lying on the battle field (plain state, no models).
    /// </summary>
    public class LJRewardBoxManager : MonoBehaviour
    {
        public static LJRewardBoxManager Instance { get; private set; }

        /// <summary>
        /// Item ids of the boxes dropped in this battle, in drop order.
        /// </summary>
        public List<int> battleBoxDropList = new List<int>();

        /// <summary>
        /// Battle items lying on the field, by drop index.
        /// </summary>
        private Dictionary<int, int> fieldItems = new Dictionary<int, int>();
        private int nextDropIndex = 0;

        void Awake()
        {
            Instance = this;
        }

        public void ShowBox(int iconId, byte quality, bool isFull, Vector3 pos, int itemId)
        {
            battleBoxDropList.Add(itemId);
        }

        public void DropItem(int id, Vector3 pos)
        {
            fieldItems[nextDropIndex++] = id;
        }

        public void UseItem(int dropIndex)
        {
            fieldItems.Remove(dropIndex);
        }

        public void FlyItem(int slot, int dropIndex, int itemId)
        {
            fieldItems.Remove(dropIndex);
        }

        public void ClearItem()
        {
            fieldItems.Clear();
            nextDropIndex = 0;
        }

        public void OnBattleEnd()
        {
            ClearItem();
        }

        public void DestroyResource()
        {
            ClearItem();
            battleBoxDropList.Clear();
            if (Instance == this)
            {
                Instance = null;
            }
            Destroy(this);
        }
    }
}
