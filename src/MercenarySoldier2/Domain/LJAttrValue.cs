/*
 * Keeps running attribute totals in Values and, in History, a record per category and per source
 * of the amounts that built those totals. Additions go into Values and are then saved to a source
 * record through SaveHistory. Removals subtract from Values and adjust or drop the matching source
 * record, and several of them first read back the amounts recorded for a source or a whole
 * category. Null or empty source ids fall back to DefaultRId, and categories and sources are
 * created on demand. Totals that fall to zero stay in Values as zero entries; only Remove(params
 * LJAttrTypeEnum[]) and Clear delete keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.MercenarySoldier2.Domain
{
	
	[System.Serializable]
    public class LJAttrValue
    {
        /// <summary>
        /// 1E-45f rounds to the smallest positive float, so no nonzero difference between two
        /// floats is below it and FloatAreEqual in effect tests exact equality.
        /// </summary>
        private const float FlOAT_DELTA = 1E-45f;
        
        public LJAttrValue()
        {
            Values = new Dictionary<LJAttrTypeEnum, float>();
            History = new Dictionary<LJAttrCategoryEnum, LJResourceBuffCollection<string>>();
        }

        /// <summary>
        /// Substituted whenever a caller passes a null or empty source id, so untagged amounts
        /// share one record per category.
        /// </summary>
        static string DefaultRId = "DefaultRId";

        /// <summary>
        /// Running total per attribute type across all categories and sources; a missing key reads
        /// as 0 through GetValue.
        /// </summary>
        public Dictionary<LJAttrTypeEnum, float> Values { get; set; }
        /// <summary>
        /// Maps category to source id to recorded amounts. Each category's collection also keeps an
        /// aggregate record, which GetValue(category, type) and ForEach read.
        /// </summary>
        public Dictionary<LJAttrCategoryEnum,LJResourceBuffCollection<string>> History { get; set; }


        /// <summary>
        /// Subtracts every source record of the category from Values, then drops the category from
        /// History. removeCall receives each type and amount, but only for types that have a total
        /// in Values.
        /// </summary>
        public void Remove(LJAttrCategoryEnum attrCategory, Action<LJAttrTypeEnum, float> removeCall)
        {
            RemoveByHistory(attrCategory, removeCall);
        }

        public void Remove(LJAttrCategoryEnum attrCategory)
        {
            RemoveByHistory(attrCategory, (Action<LJAttrTypeEnum, float>)null);
        }
        
        
        /// <summary>
        /// Subtracts from Values first. The source record is touched only when list is non-empty,
        /// and it is created if absent. The record ignores types it lacks and deletes entries that
        /// reach zero.
        /// </summary>
        public void Remove(LJAttrCategoryEnum attrCategory,IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list,string rid = null)
        {
            if (string.IsNullOrEmpty(rid))
            {
                rid = DefaultRId;
            }

            //更新引起的值变化 函数
            if (Remove(list))
            {
                Get(attrCategory).Get(rid).Remove(list);
            }
        }
        
        /// <summary>
        /// Subtracts everything recorded for sourceId from Values and deletes that source from the
        /// category; if either is missing, nothing happens.
        /// </summary>
        public void Remove(LJAttrCategoryEnum attrCategory, string sourceId)
        {
            RemoveByHistory(attrCategory, sourceId);
        }

        public void Remove(LJAttrCategoryEnum attrCategory, IEnumerable<LJAttrTypeEnum> buffTypes, string rid = null)
        {
            if (buffTypes == null || buffTypes.Count() == 0)
            {
                return;
            }
            if (string.IsNullOrEmpty(rid))
            {
                rid = DefaultRId;
            }
            // Creates the category and source if absent, then takes the recorded amounts for these
            // types out of the record. Example: source a holds Attack 5 and Values holds Attack
            // 12; removing Attack for a leaves Values at 7 and a without Attack.
            var resource = Get(attrCategory).Get(rid); 
            var list = resource.Remove(buffTypes);

            //更新引起的值变化 函数
            Remove(list);
        }
        
        
        /// <summary>
        /// A call that passes no attribute types binds to Remove(category, sourceId) instead, and
        /// that overload drops the whole source.
        /// </summary>
        public void Remove(LJAttrCategoryEnum attrCategory, string rid, params LJAttrTypeEnum[] attrTypes)
        {
            Remove(attrCategory,attrTypes,rid);
        }

        /// <summary>
        /// Deletes the keys outright from Values and from every source and aggregate record in
        /// every category, rather than subtracting amounts.
        /// </summary>
        public void Remove(params LJAttrTypeEnum[] attrTypes)
        {
            if (attrTypes == null || attrTypes.Count() == 0)
            {
                return;
            }
            foreach (var t in attrTypes)
            {
                Values.Remove(t);
                foreach (var h in History)
                {
                    h.Value.Remove(t);
                }
            }
        }

        /// <summary>
        /// Returns true for any non-empty list, even when no key matched. Types absent from Values
        /// are skipped without invoking action, so they never show up as negative totals.
        /// </summary>
        private bool Remove(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list, Action<LJAttrTypeEnum, float> action = null)
        {
            if (list == null || list.Count() == 0)
            {
                return false;
            }

            //更新引起的值变化 函数
            float value;
            foreach (var pair in list)
            {
                if (!Values.TryGetValue(pair.Key, out value))
                {
                    continue;
                }
                value -= pair.Value;
                Values[pair.Key] = value;
                action?.Invoke(pair.Key, pair.Value);
            }
            return true;
        }

        public float Remove(LJAttrCategoryEnum attrCategory, LJAttrTypeEnum attrType, float val)
        {
           // Returns the new total, or 0 when attrType has no total.
           return Remove(attrCategory, DefaultRId, attrType, val);
        }

        /// <summary>
        /// The source record is adjusted only if the category and source already exist; nothing is
        /// created here.
        /// </summary>
        private float Remove(LJAttrCategoryEnum attrCategory,string rid, LJAttrTypeEnum attrType, float val)
        {
            float value;
            if (Values.TryGetValue(attrType, out value))
            {
                value -= val;
                Values[attrType] = value;
            }

            RemoveByHistory(attrCategory, rid, attrType, val);
            return value;
        }

        public bool IsContains(LJAttrTypeEnum attrType)
        {
            return Values.ContainsKey(attrType);
        }


        /// <summary>
        /// Reads the category's aggregate record, not Values; returns 0 when the category has never
        /// been used.
        /// </summary>
        public float GetValue(LJAttrCategoryEnum category, LJAttrTypeEnum attrType)
        {
            LJResourceBuffCollection<string> bufferCollection;
            if (!History.TryGetValue(category, out bufferCollection))
            {
                return 0;
            }
            return bufferCollection.GetValue(attrType);
        }
        
        /// <summary>
        /// Applies the total for attrType to baseValue: it is added when isValue is set and
        /// multiplied otherwise. A total of 0 returns 0 rather than baseValue. Example: baseValue
        /// 100 with a total of 0.2 gives 20, or 100.2 with isValue.
        /// </summary>
        public float GetValue(float baseValue, LJAttrTypeEnum attrType,bool isValue = false)
        {
            float x = GetValue(attrType);
            if (FloatAreEqual(x,0f)) return 0;
            if (isValue)
            {
                baseValue = baseValue + x;
            }
            else
            {
                baseValue = baseValue * x;   
            }
            return baseValue;
        }


        /// <summary>
        /// Reads one source's amount. Unlike the write paths, a missing category or source is not
        /// created here.
        /// </summary>
        public float GetValue(LJAttrCategoryEnum category, string rid, LJAttrTypeEnum attrType)
        {
            LJResourceBuffCollection<string> bufferCollection;
            if (!History.TryGetValue(category, out bufferCollection))
            {
                return 0;
            }
            if (string.IsNullOrEmpty(rid))
            {
                rid = DefaultRId;
            }
            return bufferCollection.GetValue(rid, attrType);
        }
        
        public float GetValue(LJAttrTypeEnum attrType)
        {
            float val = 0;
            if (Values.ContainsKey(attrType))
            {
                val = Values[attrType];
            }
            return val;
        }

        /// <summary>
        /// Hands out the live Values dictionary itself, so callers see later changes.
        /// </summary>
        public IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> Gets()
        {
            return Values;
        }

        /// <summary>
        /// A missing total starts at 0. Example: Attack at 10 plus 5 from source sword returns 15,
        /// and the 5 is added to sword's record and to the category aggregate.
        /// </summary>
        public float AddValue(LJAttrCategoryEnum attrCategory, LJAttrTypeEnum attrType, float val, string sourceId = null)
        {
            if (!Values.TryGetValue(attrType, out var value))
            {
                value = 0;
            }
            value += val;
            Values[attrType] = value;
            SaveHistory(attrCategory, attrType, val, sourceId);
            return value;
        }


        /// <summary>
        /// Integer amounts are added as floats; history is written only when the list is non-empty.
        /// </summary>
        public void AddValue(LJAttrCategoryEnum attrCategory,IEnumerable<KeyValuePair<LJAttrTypeEnum, int>> list,string rid = null)
        {
            if (AddValue(list))
            {
                SaveHistory(attrCategory, rid, list);
            }
        }

        public void AddValue(LJAttrCategoryEnum attrCategory, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list, string rid = null)
        {
            if (AddValue(list))
            {
                SaveHistory(attrCategory, rid, list);   
            }
        }

        private bool AddValue(IEnumerable<KeyValuePair<LJAttrTypeEnum, int>> list)
        {
            if (list == null || list.Count() == 0)
            {
                return false;
            }
            float value;

            foreach (var pair in list)
            {
                Values.TryGetValue(pair.Key, out value);
                value += pair.Value;
                Values[pair.Key] = value;
            }
            return true;   
        }



        /// <summary>
        /// Updates totals only and records no history. TryGetValue leaves value at 0 for a missing
        /// key, so a new type starts from the added amount.
        /// </summary>
        public bool AddValue(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list)
        {
            if ( list == null || list.Count() == 0)
            {
                return false;
            }
            float value;

            foreach (var pair in list)
            {
                Values.TryGetValue(pair.Key, out value);
                value += pair.Value;
                Values[pair.Key] = value;
            }
            return true;
        }

        /// <summary>
        /// resourceId is not replaced by DefaultRId, so a null id throws from the dictionary
        /// lookup.
        /// </summary>
        public void Change(LJAttrCategoryEnum attrCategory, string resourceId, Dictionary<LJAttrTypeEnum, float> remove, Dictionary<LJAttrTypeEnum, float> update)
        {
            if (remove == null && update == null)
                return;

            LJResourceBuffCollection<string> buffCollection;
            if (!History.TryGetValue(attrCategory, out buffCollection))
            {
                buffCollection = new LJResourceBuffCollection<string>();
                History.Add(attrCategory, buffCollection);
            }
            

            var resource = buffCollection.Get(resourceId);
            if (remove != null)
                resource.Remove(remove);
            if (update != null)
                resource.Add(update);
            
            // The source record has already been changed above, so only the totals change here.
            AddValue(update);
            // Adding update before subtracting remove matters when a type is in both but absent
            // from Values. With Crit absent, remove {Crit:2} and update {Crit:3} make AddValue
            // create Crit 3, and Remove then brings it to 1. The reverse order would skip the
            // removal and leave 3.
            Remove(remove);
        }

        void RemoveByHistory(LJAttrCategoryEnum attrCategory, string sourceId)
        {
            LJResourceBuffCollection<string> buffCollection;
            LJResourceBuff resource;
            if (History.TryGetValue(attrCategory, out buffCollection))
            if (buffCollection.TryGetValue(sourceId, out resource))
            {
                Remove(resource.GetValues());
                buffCollection.Remove(sourceId);
            }
        }

        void RemoveByHistory(LJAttrCategoryEnum attrCategory, Action<LJAttrTypeEnum, float> removeCall)
        {
            LJResourceBuffCollection<string> buffCollection;
            if (History.TryGetValue(attrCategory, out buffCollection))
            {
                foreach (var pair in buffCollection)
                {
                    Remove(pair.Value.GetValues(), removeCall);
                }
                History.Remove(attrCategory);
            }
        }

        void RemoveByHistory(LJAttrCategoryEnum attrCategory, string sourceId, LJAttrTypeEnum attrType, float val)
        {
            LJResourceBuffCollection<string> buffCollection;
            LJResourceBuff resource;
            if (History.TryGetValue(attrCategory, out buffCollection))
            if (buffCollection.TryGetValue(sourceId, out resource))
            {
                resource.Remove(attrType, val);
            }
        }


        /// <summary>
        /// Goes through the collection's Add, which also updates the category aggregate.
        /// </summary>
        void SaveHistory(LJAttrCategoryEnum attrCategory, LJAttrTypeEnum attrType, float value, string sourceId)
        {
            if (string.IsNullOrEmpty(sourceId))
            {
                sourceId = DefaultRId;
            }
            var buffCollection = Get(attrCategory);
            buffCollection.Add(sourceId, attrType, value);
        }

        void SaveHistory(LJAttrCategoryEnum attrCategory, string sourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list)
        {
            if (string.IsNullOrEmpty(sourceId))
            {
                sourceId = DefaultRId;
            }
            var buffCollection = Get(attrCategory);
            var bufferResource = buffCollection.Get(sourceId);
            bufferResource.Add(list);
        }

        void SaveHistory(LJAttrCategoryEnum attrCategory, string sourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, int>> list)
        {
            if (string.IsNullOrEmpty(sourceId))
            {
                sourceId = DefaultRId;
            }
            var buffCollection = Get(attrCategory);
            var resource = buffCollection.Get(sourceId);
            foreach (var pair in list)
            {
                resource.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Creates and registers an empty collection on first use, so writers need no existence
        /// check.
        /// </summary>
        private LJResourceBuffCollection<string> Get(LJAttrCategoryEnum attrCategory)
        {
            LJResourceBuffCollection<string> buffCollection;
            if (!History.TryGetValue(attrCategory, out buffCollection))
            {
                buffCollection = new LJResourceBuffCollection<string>();
                History.Add(attrCategory, buffCollection);
            }
            return buffCollection;
        }


        public void Clear()
        {
            Values.Clear();
            History.Clear();
        }


        /// <summary>
        /// Iterates the category's aggregate record, not the per-source ones; an unknown category
        /// does nothing.
        /// </summary>
        public void ForEach(LJAttrCategoryEnum attrCategory,Action<LJAttrTypeEnum, float> action)
        {
            LJResourceBuffCollection<string> collection;
            if (!History.TryGetValue(attrCategory, out collection))
            {
                return;
            }
            collection.Foreach(action);
        }
        
        

        /// <summary>
        /// LJResourceBuff also uses this to delete records that reach zero.
        /// </summary>
        public static bool FloatAreEqual(float value1, float value2)
        {
            return value1 == value2 || (System.Math.Abs(value1 - value2) < FlOAT_DELTA);
        }
        /// <summary>
        /// True only when value1 is strictly larger and not within FlOAT_DELTA of value2.
        /// </summary>
        public static bool FloatGreaterThan(float value1, float value2)
        {
            return value1 > value2 && !FloatAreEqual(value1, value2);
        }
    }

    
}
