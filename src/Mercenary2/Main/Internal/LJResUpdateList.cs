/*
 * Holds a resource update list parsed from tab-separated text: a version, then one entry per row,
 * keyed by each row's index. Init fills the table, and the lookups and comparisons read it.
 * CompareToOlderVersion finds entries that are new or have a higher ver than another list's.
 * MergePrimary pulls "Primary_" entries from another list. The raw bytes given to SetRawData are
 * kept apart from the parsed table, and SaveFile writes only those bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cymevel.Mercenary2.Main.Internal
{
    public class LJResUpdateList
    {
        /// <summary>
        /// Written by SaveFile as given; it is never produced from mResList.
        /// </summary>
        private byte[] _RawData;
        private Dictionary<int, LJUpdateRes> mResList = new Dictionary<int, LJUpdateRes>();
        public int Version { get; private set; }
        public Dictionary<int, LJUpdateRes> ResList { get { return mResList; } }

        public LJResUpdateList()
        {
            this.Version = 0;
        }

        /// <summary>
        /// Row 0 gives the version in its second field, row 1 is skipped, and entries begin at row
        /// 2. A parse failure ends the loop early; rows already added stay in the table.
        /// </summary>
        public void Init(string text)
        {
            try
            {
                string[] lines = text.Split('\n');
                // At least three rows are needed, so text with only a header and the skipped row
                // leaves Version at 0.
                if (lines.Length > 2)
                {
                    string[] temp1 = lines[0].Split('\t');
                    this.Version = int.Parse(temp1[1]);

                    for (int i = 2; i < lines.Length; i++)
                    {
                        string[] datas = lines[i].Split('\t');
                        // Rows with fewer than six fields, such as a trailing empty line, are
                        // ignored; size and md5 are optional seventh and eighth fields.
                        if (datas.Length >= 6)
                        {
                            LJUpdateRes res = new LJUpdateRes();
                            res.index = int.Parse(datas[0]);
                            res.path = datas[1];
                            res.loadpoint = int.Parse(datas[2]);
                            res.ver = int.Parse(datas[3]);
                            res.priority = int.Parse(datas[4]);
                            res.force_update = int.Parse(datas[5]);
                            if (datas.Length > 6)
                            {
                                res.size = long.Parse(datas[6]);
                            }

                            if (datas.Length > 7)
                            {
                                res.md5 = datas[7];
                                // With CRLF line endings, the last field keeps a trailing '\r'
                                // after splitting on '\n', which is removed here.
                                if (res.md5.Contains("\r"))
                                {
                                    res.md5 = res.md5.Replace("\r", string.Empty);
                                }
                            }
                            // A repeated index overwrites the earlier row.
                            mResList[res.index] = res;
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                LJCatchCrash.OnPostException("Error on parse res update list", ex.ToString(), UnityEngine.LogType.Exception);
            }
        }

        public bool ContainsPacket(int id)
        {
            return mResList.ContainsKey(id);
        }

        public bool IsPacketPrimary(int id)
        {
            if (mResList.ContainsKey(id))
            {
                return mResList[id].path.Contains("Primary_");
            }
            return false;
        }

        public void SaveFile(string path)
        {
            try
            {
                if(_RawData != null)
                {
                    System.IO.File.WriteAllBytes(path, _RawData);
                }
            }
            catch(Exception ex)
            {
                LJCatchCrash.OnPostException("Error on save res update list", ex.ToString(), UnityEngine.LogType.Exception);
            }
        }

        /// <summary>
        /// Entries present only in other_list are ignored. For example, ver 3 here against ver 2
        /// there is returned, while equal vers are not.
        /// </summary>
        public List<LJUpdateRes> CompareToOlderVersion(LJResUpdateList other_list)
        {
            List<LJUpdateRes> result = new List<LJUpdateRes>();
            foreach (var kv in mResList)
            {
                if (other_list.mResList.ContainsKey(kv.Key))
                {
                    if (kv.Value.ver > other_list.mResList[kv.Key].ver)
                    {
                        result.Add(kv.Value);
                    }
                }
                else
                {
                    result.Add(kv.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Entries are cloned rather than shared, and an entry whose ver is equal to or below the
        /// one already here is kept as it is.
        /// </summary>
        public void MergePrimary(LJResUpdateList other_list)
        {
            foreach (var kv in other_list.mResList)
            {
                if (kv.Value.path.Contains("Primary_"))
                {
                    if (!mResList.ContainsKey(kv.Key))
                    {
                        mResList[kv.Key] = kv.Value.Clone();
                    }
                    else if (kv.Value.ver > mResList[kv.Key].ver)
                    {
                        mResList[kv.Key] = kv.Value.Clone();
                    }
                }
            }
        }

        public void SetRawData(byte[] d)
        {
            _RawData = d;
        }

        /// <summary>
        /// Returns null when the index is absent.
        /// </summary>
        public LJUpdateRes FindRes(int index)
        {
            if (mResList.ContainsKey(index))
            {
                return mResList[index];
            }
            return null;
        }

    }
}
