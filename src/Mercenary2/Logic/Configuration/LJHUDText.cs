using System.Collections.Generic;
using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Configuration
{
    /// <summary>
    /// Floating battle text (damage, heal, state words) above a fighter. Keeps the lines it was
    /// given; each fades after its stay time.
    /// </summary>
    public class LJHUDText : MonoBehaviour
    {
        public class Entry
        {
            public string Text;
            public Color Color;
            public float Stay;
            public int Type;
            public bool Critical;
            public float Time;
        }

        public List<Entry> Entries = new List<Entry>();

        public void Add(string text, Color color, float stayDuration, int type, bool critical)
        {
            Entries.Add(new Entry() { Text = text, Color = color, Stay = stayDuration, Type = type, Critical = critical, Time = UnityEngine.Time.time });
        }

        void Update()
        {
            // A line is gone one second after its stay time.
            Entries.RemoveAll(e => UnityEngine.Time.time - e.Time > e.Stay + 1f);
        }
    }

    /// <summary>
    /// Parent of every battle HUD text, made on first use.
    /// </summary>
    public static class LJHUDRoot
    {
        private static GameObject root;

        public static GameObject go
        {
            get
            {
                if (root == null)
                {
                    root = new GameObject("HUDRoot");
                }
                return root;
            }
        }
    }
}
