/*
 * Records the attribute amounts one source contributed, keyed by attribute type, with SourceId
 * naming the source. Add accumulates and Remove subtracts. An entry whose amount reaches zero
 * under FloatAreEqual is deleted, so zero and absent read the same through GetValue.
 * LJResourceBuffCollection uses one instance per source id and another as its aggregate.
 */
using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.MercenarySoldier2.Domain{
    [Serializable]

    public class LJResourceBuff
    {
        public LJResourceBuff(string sourceId)
        {
            Records = new Dictionary<LJAttrTypeEnum, float>();
            SourceId = sourceId;
        }

        public Dictionary<LJAttrTypeEnum, float> Records { get; set; }
        public string SourceId { get; set; }


        /// <summary>
        /// Types not held are ignored rather than stored as negatives. Example: 5 minus 5 deletes
        /// the entry; 5 minus 3 stores 2.
        /// </summary>
        public void Remove(LJAttrTypeEnum attrType, float val)
        {
            float value;
            if (!Records.TryGetValue(attrType, out value))
            {
                return;
            }

            value -= val;

            if (LJAttrValue.FloatAreEqual(value,0f))
            {
                Records.Remove(attrType);
            }
            else
            {
                Records[attrType] = value;
            }
        }

        /// <summary>
        /// Drops the whole entry whatever its amount; returns false if it was absent.
        /// </summary>
        public bool Remove(LJAttrTypeEnum attrType)
        {
            return Records.Remove(attrType);
        }


        public void Add(LJAttrTypeEnum attrType, float val)
        {
            float value;

            if (!Records.TryGetValue(attrType, out value))
            {
                value = val;
            }
            else
            {
                value += val;
            }
            Records[attrType] = value;
        }

        public void Foreach(Action<LJAttrTypeEnum, float> action)
        {
            foreach (var pair in Records)
            {
                action(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Returns the live Records dictionary, not a copy.
        /// </summary>
        public IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> GetValues()
        {
            return Records;
        }


        internal void Add(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values)
        {
            foreach (var pair in values)
            {
                Add(pair.Key, pair.Value);
            }
        }

        internal void Remove(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values)
        {
            foreach (var pair in values)
            {
                Remove(pair.Key, pair.Value);
            }
        }

        public float GetValue(LJAttrTypeEnum attrType)
        {
            float value;
            if (!Records.TryGetValue(attrType, out value))
            {
                return 0;
            }
            return value;
        }

        /// <summary>
        /// Returns the removed amounts so the caller can subtract them elsewhere. Types not held
        /// are skipped, and so are repeats of a type already taken.
        /// </summary>
        public IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> Remove(IEnumerable<LJAttrTypeEnum> buffTypes)
        {

            Dictionary<LJAttrTypeEnum, float> res = new Dictionary<LJAttrTypeEnum, float>();
            foreach (var buffType in buffTypes)
            {
                float val;
                if (!Records.TryGetValue(buffType, out val))
                {
                    continue;
                }
                res.Add(buffType, val);
                Records.Remove(buffType);
            }
            return res;
        }
    }
}
