using System;
using System.Collections.Generic;
using System.Globalization;
using LogicBattleTool.Math;

namespace Cymevel.Mercenary2
{
    /// <summary>
    /// Turns config cells into values. Lists split on ',' unless a separator is given; nested forms
    /// split groups on '|' and items on ',' ("1,2|3" is two groups). Dictionaries use the same
    /// nesting: "1,10|2,20" maps 1 to 10 and 2 to 20, and "1,10,11|2,20" maps 1 to [10, 11] and
    /// 2 to [20]. An empty cell gives the type default, an empty list or an empty dictionary.
    /// </summary>
    public static class LJStringConverter
    {
        public const char ListSeparator = ',';
        public const char GroupSeparator = '|';

        /// <summary>
        /// Numbers use the invariant culture. Bool accepts "1"/"0" and "true"/"false"; a number
        /// cell with a fraction is truncated for integer types.
        /// </summary>
        public static T StringToValue<T>(string s)
        {
            return (T)ParseValue(typeof(T), s);
        }

        /// <summary>
        /// With checkSpecialChar the written escapes "\n" and "\t" become a line break and a tab.
        /// </summary>
        public static string StringToString(string s, bool checkSpecialChar)
        {
            if (s == null)
            {
                return string.Empty;
            }

            s = s.Trim('\r');
            if (checkSpecialChar)
            {
                s = s.Replace("\\n", "\n").Replace("\\t", "\t");
            }
            return s;
        }

        public static List<T> StringToList<T>(string s)
        {
            return StringToList<T>(s, ListSeparator);
        }

        public static List<T> StringToList<T>(string s, char separator)
        {
            List<T> list = new List<T>();
            if (IsEmpty(s))
            {
                return list;
            }

            foreach (string item in s.Trim().Split(separator))
            {
                list.Add(StringToValue<T>(item));
            }
            return list;
        }

        /// <summary>
        /// The given separator splits the groups; items inside a group are split on ','.
        /// </summary>
        public static List<List<T>> StringToListList<T>(string s)
        {
            return StringToListList<T>(s, GroupSeparator);
        }

        public static List<List<T>> StringToListList<T>(string s, char separator)
        {
            List<List<T>> list = new List<List<T>>();
            if (IsEmpty(s))
            {
                return list;
            }

            foreach (string group in s.Trim().Split(separator))
            {
                list.Add(StringToList<T>(group, separator == ListSeparator ? GroupSeparator : ListSeparator));
            }
            return list;
        }

        /// <summary>
        /// "key,value|key,value". A repeated key keeps its first value.
        /// </summary>
        public static Dictionary<TKey, TValue> StringToDictionary<TKey, TValue>(string s)
        {
            Dictionary<TKey, TValue> dict = new Dictionary<TKey, TValue>();
            if (IsEmpty(s))
            {
                return dict;
            }

            foreach (string group in s.Trim().Split(GroupSeparator))
            {
                string[] pair = group.Split(ListSeparator);
                TKey key = StringToValue<TKey>(pair[0]);
                if (!dict.ContainsKey(key))
                {
                    dict[key] = pair.Length > 1 ? StringToValue<TValue>(pair[1]) : default(TValue);
                }
            }
            return dict;
        }

        /// <summary>
        /// "key,v1,v2|key,v3": the first item of each group is the key, the rest its list. A
        /// repeated key keeps its first list.
        /// </summary>
        public static Dictionary<TKey, List<TValue>> StringToListDictionary<TKey, TValue>(string s)
        {
            Dictionary<TKey, List<TValue>> dict = new Dictionary<TKey, List<TValue>>();
            if (IsEmpty(s))
            {
                return dict;
            }

            foreach (string group in s.Trim().Split(GroupSeparator))
            {
                string[] items = group.Split(ListSeparator);
                TKey key = StringToValue<TKey>(items[0]);
                if (dict.ContainsKey(key))
                {
                    continue;
                }

                List<TValue> values = new List<TValue>();
                for (int i = 1; i < items.Length; i++)
                {
                    values.Add(StringToValue<TValue>(items[i]));
                }
                dict[key] = values;
            }
            return dict;
        }

        private static bool IsEmpty(string s)
        {
            return s == null || s.Trim().Length == 0;
        }

        private static object ParseValue(Type type, string s)
        {
            if (type == typeof(string))
            {
                return StringToString(s, false);
            }

            s = s == null ? string.Empty : s.Trim();
            if (s.Length == 0)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            if (type == typeof(bool))
            {
                return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
            }
            if (type == typeof(FightNumber))
            {
                return FightNumber.Parse(s);
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(s, CultureInfo.InvariantCulture);
            }
            if (type == typeof(float))
            {
                return float.Parse(s, CultureInfo.InvariantCulture);
            }
            if (type == typeof(double))
            {
                return double.Parse(s, CultureInfo.InvariantCulture);
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, long.Parse(s, CultureInfo.InvariantCulture));
            }
            if (s.IndexOf('.') >= 0)
            {
                s = s.Substring(0, s.IndexOf('.'));
                if (s.Length == 0 || s == "-")
                {
                    s = "0";
                }
            }
            return Convert.ChangeType(decimal.Parse(s, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
        }
    }
}
