/*
 * Maps source ids to their LJResourceBuff records and keeps a separate aggregate record,
 * resourceAll, which this class's Add and Remove methods update along with the per-source one.
 * GetValue(attrType) and Foreach read the aggregate, while GetValue(rid, attrType) reads one
 * source. Get creates a source record on first use, including during removals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.MercenarySoldier2.Domain{
    
	
	[System.Serializable]
    public class LJResourceBuffCollection<T> : Dictionary<T, LJResourceBuff>
    {
        /// <summary>
        /// The aggregate across sources. It is held in a field, not as a dictionary entry, so
        /// enumerating the collection skips it.
        /// </summary>
        LJResourceBuff resourceAll = new LJResourceBuff("All");

        public LJResourceBuffCollection()
        {

        }

        public void Add(T resourceId, LJAttrTypeEnum attrType, float value)
        {
            var resource = Get(resourceId);
            resource.Add(attrType, value);
                        
            resourceAll.Add(attrType, value);
        }

        public void Add(T resourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values)
        {
            if (values == null || values.Count() == 0)
            {
                return;
            }
            var resource = Get(resourceId);
            resource.Add(values);

            resourceAll.Add(values);
        }

        /// <summary>
        /// The aggregate is reduced only when the source's amount actually changed, so removing a
        /// type the source lacks leaves the aggregate alone. Example: source a holds Attack 5 and
        /// the aggregate holds 8; removing 5 from a deletes a's entry and leaves the aggregate at
        /// 3.
        /// </summary>
        public void Remove(T resourceId, LJAttrTypeEnum attrType, float value)
        {
            var resource = Get(resourceId);
            var before = resource.GetValue(attrType);
            resource.Remove(attrType, value);
            
            if (resource.GetValue(attrType) != before)
            {
                resourceAll.Remove(attrType, value);
            }
        }

        public void Remove(T resourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values)
        {
            if (values == null || values.Count() == 0)
            {
                return;
            }
            foreach (var pair in values)
            {
                Remove(resourceId, pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Deletes the type from every source and from the aggregate, whatever the amounts.
        /// </summary>
        public void Remove(LJAttrTypeEnum attrType)
        {
            foreach (var pair in Values)
            {
                pair.Remove(attrType);
            }
            resourceAll.Remove(attrType);
        }

        /// <summary>
        /// The new record's SourceId is resourceId.ToString(); a null id throws from the dictionary
        /// lookup.
        /// </summary>
        public LJResourceBuff Get(T resourceId)
        {
            LJResourceBuff buff;
            if (!TryGetValue(resourceId, out buff))
            {
                buff = new LJResourceBuff(resourceId.ToString());
                this[resourceId] = buff;
            }
            return buff;
        }

        public float GetValue(LJAttrTypeEnum attrType)
        {
            return resourceAll.GetValue(attrType);
        }


        /// <summary>
        /// Unlike Get, a missing source reads as 0 and is not created.
        /// </summary>
        public float GetValue(T rid, LJAttrTypeEnum attrType)
        {
            LJResourceBuff resource;
            if (!TryGetValue(rid, out resource))
            {
                return 0;
            }
            return resource.GetValue(attrType);
        }

        public void Foreach(Action<LJAttrTypeEnum, float> action)
        {
            resourceAll.Foreach(action);
        }
    }
}
